/*
 * Plain holder for a sender name, a serial and a subject; each property stores and returns its
 * string unchanged, with no validation.
 */
namespace QuadeRio
{
    public class TasksClass
    {
        public TasksClass() { }
        public string SenderName
        {
            get { return this._SenderName; }
            set { this._SenderName = value; }
        }
        public string Serial
        {
            get { return this._Serial; }
            set { this._Serial = value; }
        }
        public string Subject
        {
            get { return this._Subject; }
            set { this._Subject = value; }
        }
        /// <summary>
        /// Fields stay null until their properties are set, so readers must allow for null.
        /// </summary>
        private string _SenderName;
        private string _Serial;
        private string _Subject;
    }
}
