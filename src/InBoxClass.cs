/*
 * Plain holder for an attachment, a serial and a subject, each stored and returned by its property
 * with no checks.
 */
namespace QuadeRio
{
    public class InBoxClass
    {
        public InBoxClass() { }
        public string Attachment
        {
            get { return this._Att; }
            set { this._Att = value; }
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
        /// Fields stay null until their properties are set.
        /// </summary>
        private string _Att;
        private string _Serial;
        private string _Subject;
    }
}
