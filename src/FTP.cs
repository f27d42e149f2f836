/*
 * Wraps one FluentFTP connection for transfers, listings and file operations, and turns FluentFTP
 * progress callbacks into three events that carry byte counts and percentages. The constructor
 * connects at once, and every other method uses that open client. Before a transfer, upload and
 * download set the shared total in _nTotalBytes. During it, their callbacks store the transferred
 * count and raise a progress event. After the transfer returns, a completion event reports the
 * last stored count. Uploads and downloads share these fields, so the figures always describe the
 * transfer that started most recently.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using FluentFTP;
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;
using System.Net.Security;

namespace NetBackOfficeUpdate
{
    public class DownloadProgressEventArgs : EventArgs
    {
        /// <summary>
        /// The percentage is (received × 100) / total in integer division, clamped to 100, so 150
        /// of 100 bytes reports 100 and 1 of 3 reports 33; the total must be nonzero, since long
        /// division by zero throws.
        /// </summary>
        public DownloadProgressEventArgs(long totalbyte, long recvbyte)
        {
            BytesReceived = recvbyte;
            TotalBytesToReceive = totalbyte;
            if (System.Convert.ToInt32(((recvbyte * 100) / totalbyte)) > 100)
            {
                ProgressPercentage = 100;
            }
            else
                ProgressPercentage = System.Convert.ToInt32(((recvbyte * 100) / totalbyte));
        }

        public long BytesReceived { get; set; }

        public long TotalBytesToReceive { get; set; }

        public int ProgressPercentage { get; set; }
    }

    public class UploadProgressEventArgs : EventArgs
    {
        public UploadProgressEventArgs(long totalbyte, long sendbyte)
        {
            BytesSended = sendbyte;
            TotalBytesToSend = totalbyte;
            // Unlike the download arguments, this value is not clamped; integer division
            // truncates, so 2 of 3 bytes gives 66.
            ProgressPercentage = System.Convert.ToInt32(((sendbyte * 100) / totalbyte));
        }

        public long BytesSended { get; set; }

        public long TotalBytesToSend { get; set; }

        public int ProgressPercentage { get; set; }
    }

    public class FTPOperationCompletedEventArgs : EventArgs
    {
        public FTPOperationCompletedEventArgs(long totalbyte, long sendReceivedbyte)
        {
            BytesSendRecived = sendReceivedbyte;
            TotalBytesToSendRecieved = totalbyte;
            // Uploads and downloads both use this one type for completion, so a handler cannot
            // tell the direction from the arguments.
            ProgressPercentage = System.Convert.ToInt32(((sendReceivedbyte * 100) / totalbyte));
        }

        public long BytesSendRecived { get; set; }

        public long TotalBytesToSendRecieved { get; set; }

        public int ProgressPercentage { get; set; }
    }


    public class FTP
    {



        private string host = null;
        private string user = null;
        private string pass = null;


        public class files
        {


            /// <summary>
            /// Expects a semicolon-separated line with at least eight fields, or indexing throws;
            /// for "d;1;2;3;4;5;6; a.txt " type is "d" and filename is "a.txt".
            /// </summary>
            public files(string s)
            {
                string[] splited = s.Split(';');
                type = splited[0];
                filename = splited[7].Trim();

            }

            public string type { get; set; }

            public string filename { get; set; }

        }

        FtpClient ftp;


        public delegate void dlgFTPUploadProgress(object sender, UploadProgressEventArgs e);

        public delegate void dlgFTPDownloadProgress(object sender, DownloadProgressEventArgs e);

        public delegate void dlgFTPOpertionCompleted(object sender, FTPOperationCompletedEventArgs e);

        public event dlgFTPUploadProgress FTPUploadProgress = null;

        public event dlgFTPDownloadProgress FTPDownloadProgress = null;

        public event dlgFTPOpertionCompleted FTPOpertionCompleted = null;

        /// <summary>
        /// Size of the current transfer, set before each upload or download and read by all four
        /// event helpers.
        /// </summary>
        private long _nTotalBytes = 0;

        /// <summary>
        /// Latest counts written by the progress callbacks; neither is reset between transfers, so
        /// a completion reports whatever value the last callback left.
        /// </summary>
        private long _nUploadBytes = 0;

        private long _nDownloadBytes = 0;


        /// <summary>
        /// Connection happens in the constructor, so a bad host or login throws here and no object
        /// is returned.
        /// </summary>
        public FTP(string hostIP, string userName, string password)
        {

            //connect
            host = hostIP;
            user = userName;
            pass = password;
            ftp = new FtpClient(host, user, pass);
            ftp.Connect();
        }



        //upload
        public void upload(string remoteFile, string localFile)
        {
            _nTotalBytes = new FileInfo(localFile).Length;
            // Runs for each FluentFTP progress report and stores the count before raising the
            // event, so the handler sees the new value.
            Action<FtpProgress> progres = delegate (FtpProgress p)
            {
                // FluentFTP's last upload report gives 100 % with no byte count.
                _nUploadBytes = p.Progress == 100 ? _nTotalBytes : p.TransferredBytes;
                UploadProgress();
            };
            // An existing remote file is overwritten and nothing is checked after the transfer.
            ftp.UploadFile(localFile, remoteFile, FtpRemoteExists.Overwrite, false, FtpVerify.None, progres);
            // Raised only after UploadFile returns; an exception from the transfer skips it.
            UploadCompleted();
        }

        //download
        public void download(string remoteFile, string localFile)
        {
            // The total is read from the server before the transfer; the download percentage is
            // clamped in case more bytes arrive than the server reported.
            _nTotalBytes = ftp.GetFileSize(remoteFile);
            Action<FtpProgress> progres = delegate (FtpProgress p)
            {
                _nDownloadBytes = p.TransferredBytes;
                DownloadProgress();
            };
            // An existing local file is overwritten.
            ftp.DownloadFile(localFile, remoteFile, FtpLocalExists.Overwrite, FtpVerify.None, progres);
            // Raised only after DownloadFile returns, with the count from the last progress
            // report.
            DownloadCompleted();
        }

        //get file size
        public string getFileSize(string fileName)
        {
            return ftp.GetFileSize(fileName).ToString();

        }




        //get file date
        public DateTime getFileCreatedDateTime(string fileName)
        {

            return ftp.GetModifiedTime(fileName);
        }
        //delete
        public void delete(string deleteFile)
        {
            ftp.DeleteFile(deleteFile);

        }
        //rename
        public void rename(string currentFileNameAndPath, string newFileName)
        {
            ftp.Rename(currentFileNameAndPath, newFileName);


        }

        //create directory
        public void createDirectory(string newDirectory)
        {

            ftp.CreateDirectory(newDirectory);
        }



        //list directory

        public string[] directoryListSimple(string directory, bool stype)
        {
            // Names are gathered into one '|'-joined string and split at the end; a folder holding
            // directory a and file b.txt gives "a|b.txt" and then {"a", "b.txt"}.
            string ret = string.Empty;

            // The listing is recursive, but Name holds no path, so the same name in two subfolders
            // appears twice.
            foreach (var item in ftp.GetListing(directory, FtpListOption.Recursive))
            {
                switch (item.Type)
                {case FtpFileSystemObjectType.Directory:

                        if (ret == string.Empty)
                        { ret = item.Name; }
                        else
                        { ret = ret + "|" + item.Name; }
                        break;
                    case FtpFileSystemObjectType.File:

                        if (ret == string.Empty)
                        { ret = item.Name; }
                        else
                        { ret = ret + "|" + item.Name; }
                        break;
                    // Other entry types, such as links, are left out.
                    default:
                        break;
                }
            }
            if (ret == string.Empty)
            {
                // An empty listing yields one empty string rather than an empty array, so callers
                // always get at least one element.
                return new string[] { "" };
            }
            return ret.Split("|".ToCharArray());
        }

        public List<FtpListItem> directoryListSimple(string directory)
        {
            // Returns the full list items, with paths and types, for the same recursive listing.
            return ftp.GetListing(directory, FtpListOption.Recursive).ToList();
        }



        /// <summary>
        /// get download progress
        /// </summary>
        private void DownloadProgress()
        {
            // Raised only when a handler is attached; new arguments are built from the shared
            // fields on every report.
            if (FTPDownloadProgress != null)
            {
                FTPDownloadProgress(this, new DownloadProgressEventArgs(this._nTotalBytes, this._nDownloadBytes));
            }
        }


        /// <summary>
        /// get upload progress
        /// </summary>
        private void UploadProgress()
        {
            if (FTPUploadProgress != null)
            {
                FTPUploadProgress(this, new UploadProgressEventArgs(this._nTotalBytes, this._nUploadBytes));
            }
        }

        private void DownloadCompleted()
        {
            if (FTPOpertionCompleted != null)
            {
                FTPOpertionCompleted(this, new FTPOperationCompletedEventArgs(this._nTotalBytes, this._nDownloadBytes));
            }
        }

        /// <summary>
        /// Uses the same completion event as downloads, but carries the upload count.
        /// </summary>
        private void UploadCompleted()
        {
            if (FTPOpertionCompleted != null)
            {
                FTPOpertionCompleted(this, new FTPOperationCompletedEventArgs(this._nTotalBytes, this._nUploadBytes));
            }
        }
    }
}
