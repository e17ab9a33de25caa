/*
 * Holds the settings of a signature line: signer details, instructions and display flags, along
 * with internal ids. The public properties store and return their values with no validation.
 */
namespace Aspose.Cells.Drawing
{
    using System;

    [System.Runtime.InteropServices.ComVisible(true)]
    public class SignatureLine
    {
        /// <summary>
        /// The default action string is "edit" until internal code replaces it.
        /// </summary>
        internal string defaultAction = "edit";
        internal string setupId;
        /// <summary>
        /// Each instance gets a fresh random GUID at construction, so separately created lines get
        /// distinct ids.
        /// </summary>
        internal Guid lineId = Guid.NewGuid();
        /// <summary>
        /// Stays the empty GUID until ProviderId is set.
        /// </summary>
        private Guid providerId = Guid.Empty;
        private string signer;
        private string title;
        private string email;
        /// <summary>
        /// IsLine and ShowSignedDate default to true, while AllowComments defaults to false.
        /// </summary>
        private bool isLine = true;
        internal string imageId;
        private bool allowComments;
        private bool showSignedDate = true;
        private string instructions;

        /// <summary>
        /// Stores the value as given; nothing rejects Guid.Empty.
        /// </summary>
        public Guid ProviderId
        {
            get => 
                this.providerId;
            set => 
                this.providerId = value;
        }

        /// <summary>
        /// Signer, Title, Email and Instructions accept null or any string unchanged.
        /// </summary>
        public string Signer
        {
            get => 
                this.signer;
            set => 
                this.signer = value;
        }

        public string Title
        {
            get => 
                this.title;
            set => 
                this.title = value;
        }

        public string Email
        {
            get => 
                this.email;
            set => 
                this.email = value;
        }

        public bool IsLine
        {
            get => 
                this.isLine;
            set => 
                this.isLine = value;
        }

        public bool AllowComments
        {
            get => 
                this.allowComments;
            set => 
                this.allowComments = value;
        }

        public bool ShowSignedDate
        {
            get => 
                this.showSignedDate;
            set => 
                this.showSignedDate = value;
        }

        public string Instructions
        {
            get => 
                this.instructions;
            set => 
                this.instructions = value;
        }
    }
}
