/*
 * Describes a folder by two strings, its name and a Parent value, each a get/set property over a
 * private field with no checks; both stay null until set.
 */
namespace QuadeRio
{
    public class FolderInfoClass
    {
        private string folderName;
        public string FolderName
        {
            get
            {
                return folderName;
            }
            set
            {
                folderName = value;
            }
        }

        private string parent;
        public string Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

    }
}
