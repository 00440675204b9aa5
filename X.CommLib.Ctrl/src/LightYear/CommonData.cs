using System;
using System.Drawing;

namespace X.CommLib.LightYear
{
    /// <summary>Folders and addresses the programs share.</summary>
    public static class CommonData
    {
        /// <summary>The software homepage; a program's page is this address plus its name.</summary>
        public const string FreeSeoSoftUrl = "http://www.freeseosoft.example/";

        /// <summary>The shop; a program's page is this address plus its name.</summary>
        public const string Shop123Url = "http://www.shop123.example/";

        /// <summary>The users' community.</summary>
        public const string CommunityUrl = "http://club.lightyear.example/";

        /// <summary>The folder the programs keep their data folders in: the user's application-data folder.</summary>
        public static string DataParentFolder
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); }
        }

        /// <summary>The community's QR code picture. None ships with this library, so it is null.</summary>
        public static Image QrImage
        {
            get { return null; }
        }
    }
}
