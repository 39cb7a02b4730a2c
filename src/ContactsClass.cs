/*
 * Holds one contact's details as string properties: business, home and mobile phone numbers,
 * business fax, addresses, company, job title, email, full name, web page and an SNo value. Each
 * property is a plain get/set over its own private field, with no validation, trimming or format
 * checks. Whatever string a caller assigns, including null or empty, is stored and returned
 * unchanged.
 */
namespace QuadeRio
{
    /// <summary>
    /// The class declares no constructor or initial values, so each field stays null until its
    /// setter runs; readers should expect null for any detail that was never supplied.
    /// </summary>
    public class ContactsClass
    {
        private string businessAddress;
        public string BusinessAddress
        {
            get { return businessAddress; }
            set { businessAddress = value; }
        }

        private string businessFaxNo;
        public string BusinessFaxNo
        {
            get { return businessFaxNo; }
            set { businessFaxNo = value; }
        }

        private string businessPhoneNo;
        public string BusinessPhoneNo
        {
            get { return businessPhoneNo; }
            set { businessPhoneNo = value; }
        }


        private string company;
        public string Company
        {
            get { return company; }
            set { company = value; }
        }

        private string email;
        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        private string fullName;
        public string FullName
        {
            get { return fullName; }
            set { fullName = value; }
        }

        private string homeAddress;
        public string HomeAddress
        {
            get { return homeAddress; }
            set { homeAddress = value; }
        }

        private string homePhoneNo;
        public string HomePhoneNo
        {
            get { return homePhoneNo; }
            set { homePhoneNo = value; }
        }

        private string jobTitle;
        public string JobTitle
        {
            get { return jobTitle; }
            set { jobTitle = value; }
        }

        private string mobilePhoneNo;
        public string MobilePhoneNo
        {
            get { return mobilePhoneNo; }
            set { mobilePhoneNo = value; }
        }

        /// <summary>
        /// SNo is kept as a string, not a number, so no numeric range or ordering is enforced on
        /// it.
        /// </summary>
        private string sNo;
        public string SNo
        {
            get { return sNo; }
            set { sNo = value; }
        }

        private string webPageAddress;
        public string WebPageAddress
        {
            get { return webPageAddress; }
            set { webPageAddress = value; }
        }

    }

}
