// Stand-in for Aspose.Email's Outlook PST storage (a commercial library that no registry here
// serves; no served package writes PST): it keeps the folders and messages the program adds
// and, on Dispose, writes the store to its file as plain text: the display name, then each
// folder's path followed by the MIME text of each message added to it.
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Email.Outlook;

namespace Aspose.Email.Outlook.Pst
{
    public enum FileFormatVersion { Unicode }

    public enum StandardIpmFolder { Inbox }

    public class MessageStore
    {
        internal string DisplayName = string.Empty;

        public void ChangeDisplayName(string displayName)
        {
            DisplayName = displayName;
        }
    }

    public class FolderInfo
    {
        private readonly string name;
        private readonly string path;
        private readonly List<FolderInfo> subFolders = new List<FolderInfo>();
        private readonly List<string> messages = new List<string>();

        internal FolderInfo(string name, string path)
        {
            this.name = name;
            this.path = path;
        }

        /// <summary>The subfolder of that name, or null.</summary>
        public FolderInfo GetSubFolder(string name)
        {
            return subFolders.Find(folder => folder.name == name);
        }

        public FolderInfo AddSubFolder(string name)
        {
            FolderInfo folder = new FolderInfo(name, path + "\\" + name);
            subFolders.Add(folder);
            return folder;
        }

        /// <summary>Adds the message and returns its id within the store.</summary>
        public string AddMessage(MapiMessage message)
        {
            messages.Add(message.Message.Mime.ToString());
            return path + "#" + messages.Count;
        }

        internal void WriteTo(TextWriter writer)
        {
            writer.WriteLine(path);
            foreach (string message in messages)
                writer.WriteLine(message);
            foreach (FolderInfo folder in subFolders)
                folder.WriteTo(writer);
        }
    }

    public class PersonalStorage : IDisposable
    {
        private readonly string path;
        private readonly Dictionary<StandardIpmFolder, FolderInfo> predefinedFolders = new Dictionary<StandardIpmFolder, FolderInfo>();

        private PersonalStorage(string path)
        {
            this.path = path;
            Store = new MessageStore();
        }

        public MessageStore Store { get; private set; }

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            File.Create(path).Dispose();
            return new PersonalStorage(path);
        }

        /// <summary>Makes the top folder for that slot; throws when the slot is taken.</summary>
        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder folderType)
        {
            if (predefinedFolders.ContainsKey(folderType))
                throw new InvalidOperationException("The " + folderType + " folder exists already.");
            FolderInfo folder = new FolderInfo(name, name);
            predefinedFolders.Add(folderType, folder);
            return folder;
        }

        public FolderInfo GetPredefinedFolder(StandardIpmFolder folderType)
        {
            return predefinedFolders[folderType];
        }

        public void Dispose()
        {
            using (StreamWriter writer = new StreamWriter(path))
            {
                writer.WriteLine(Store.DisplayName);
                foreach (FolderInfo folder in predefinedFolders.Values)
                    folder.WriteTo(writer);
            }
        }
    }
}
