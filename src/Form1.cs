/*
 * Copies hotel location maps, hotel gallery photos and room photos from an application folder tree
 * into a web site's upload folder, and unless "Only Copy Files" is checked, records them in the HR
 * database first. The convert click checks the inputs, stores them in fields and starts DoConvert
 * on a new thread, which reads those fields. DoConvert reads hotel and room IDs, finds image files
 * under per-ID folders built by GetImgPath, and collects them as HrPhoto entries on HrHotel and
 * HrRoom objects. It then writes every database change in one transaction, copies the files and
 * makes "S_" thumbnails, and finally unlocks the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Transactions;
using System.Windows.Forms;
using System.Configuration;
using System.Threading;
using System.Data.SqlClient;
using System.Data;


namespace HRPhotoConvert
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// InitializeComponent must run first because it creates the text boxes filled below. The
        /// connection string is taken only when an "hr" entry exists; the two site values are read
        /// from appSettings by key.
        /// </summary>
        public Form1()
        {
            // DoConvert runs on its own thread yet sets Text, Enabled and ReadOnly on these
            // controls directly; with this check off, WinForms does not throw for those
            // cross-thread calls.
            CheckForIllegalCrossThreadCalls = false;

            InitializeComponent();
            if (ConfigurationManager.ConnectionStrings["hr"] != null)
                txtHRConnectionString.Text = ConfigurationManager.ConnectionStrings["hr"].ConnectionString;
            textWebSiteName.Text = ConfigurationManager.AppSettings["webSiteName"];
            textWebSitePath.Text = ConfigurationManager.AppSettings["webSitePath"];
        }

        /// <summary>
        /// Inserts the prefix before the file name part of a path. For example, "C:\a\b.jpg" with
        /// "S_" gives "C:\a\S_b.jpg". A path with no backslash just gets the prefix.
        /// </summary>
        private string AddFileNamePrefix(string path, string prefix)
        {
            // Only backslashes count as separators, so "a/b.jpg" with "S_" gives "S_a/b.jpg".
            var p = path.LastIndexOf('\\');
            if (p == -1) return prefix + path;
            return path.Insert(p + 1, prefix);
        }

        /// <summary>
        /// These run settings are written by the click handlers on the UI thread before the worker
        /// starts, and DoConvert reads them from there.
        /// </summary>
        private string hrConnectionString;
        /// <summary>
        /// Site-relative URL prefix, for example "/hr/UplodeFiles/image/" for site name "hr". It is
        /// removed from WebPath again to form the stored PhotoName and TitlePic.
        /// </summary>
        private string mapPath;
        /// <summary>
        /// Target folder ending in "\UplodeFiles\image\", so hotel IDs are appended to it directly.
        /// </summary>
        private string webSitePath;
        private bool onlyCopyFiles;
        /// <summary>
        /// Application root with trailing backslashes trimmed, because every path built from it
        /// adds "\Hotel\..." itself.
        /// </summary>
        private string basePath;

        /// <summary>
        /// Only checks that the text opens a connection. Any exception, including one from the
        /// SqlConnection constructor on a malformed string, ends in the failure box. The finally
        /// block disposes the connection whether or not Open succeeded.
        /// </summary>
        private void btnTestHRConnection_Click(object sender, EventArgs e)
        {
            hrConnectionString = TextBoxExtensions.Text(txtHRConnectionString);
            if (string.IsNullOrEmpty(hrConnectionString))
            {
                MessageBox.Show("Please enter connection string.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                SqlConnection cn = null;
                try
                {
                    cn = new SqlConnection(hrConnectionString);
                    cn.Open();
                    cn.Close();
                    MessageBox.Show("Connection success.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch
                {
                    MessageBox.Show("Connection failure.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    if (cn != null) { cn.Dispose(); }
                }
            }
        }

        /// <summary>
        /// The checks run in order: connection string, application path, site path, site name. The
        /// first empty value shows a message, and no thread starts.
        /// </summary>
        private void btnDoConvert_Click(object sender, EventArgs e)
        {
            hrConnectionString = TextBoxExtensions.Text(txtHRConnectionString);
            if (string.IsNullOrEmpty(hrConnectionString))
            {
                MessageBox.Show("Please enter connection string.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // For example, "C:\App\\" becomes "C:\App".
                basePath = TextBoxExtensions.Text(txtAppPath).TrimEnd('\\');
                if (string.IsNullOrEmpty(basePath))
                {
                    MessageBox.Show("Please enter TravelInfo application path.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    webSitePath = textWebSitePath.Text.TrimEnd('\\');
                    if (string.IsNullOrEmpty(webSitePath))
                    {
                        MessageBox.Show("Please enter HR2010 web site path.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (string.IsNullOrEmpty(textWebSiteName.Text.Trim()))
                    {
                        MessageBox.Show("Please enter HR2010 web site name.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // For example, site path "D:\Site" becomes "D:\Site\UplodeFiles\image\",
                        // and site name " hr " gives "/hr/UplodeFiles/image/".
                        webSitePath += "\\UplodeFiles\\image\\";
                        mapPath = string.Format("/{0}/UplodeFiles/image/", textWebSiteName.Text.Trim());
                        onlyCopyFiles = checkOnlyFiles.Checked;
                        // The work runs off the UI thread so the form stays responsive. The button
                        // is disabled here, before the thread starts, so a second click can't start
                        // a second run.
                        btnDoConvert.Enabled = false;
                        // A new Thread is a foreground thread, so closing the form during a run
                        // does not end the process until DoConvert returns.
                        new Thread(DoConvert).Start();
                    }
                }
            }
        }

        /// <summary>
        /// Works in phases: it collects maps, hotel photos, rooms and room photos in memory; unless
        /// onlyCopyFiles is set, it writes all database changes in one transaction; then it copies
        /// the files. Any exception skips the remaining phases and is shown, and finally always
        /// restores the controls.
        /// </summary>
        private void DoConvert()
        {
            SqlConnection cnn = null;
            btnDoConvert.Text = "Converting...";
            btnDoConvert.Enabled = false;
            btnTestHRConnection.Enabled = false;
            btnDialog.Enabled = false;
            btnWebPath.Enabled = false;
            checkOnlyFiles.Enabled = false;
            txtAppPath.ReadOnly = true;
            txtHRConnectionString.ReadOnly = true;
            textWebSiteName.ReadOnly = true;
            textWebSitePath.ReadOnly = true;
            try
            {
                // This one connection serves every query and the transaction below.
                cnn = new SqlConnection(hrConnectionString);
                cnn.Open();

                var hotels = new List<HrHotel>();
                using (var cmd = new SqlCommand("SELECT HotelID FROM Gen_Hotels", cnn))
                {
                    // A timeout of int.MaxValue seconds keeps large reads from timing out.
                    cmd.CommandTimeout = int.MaxValue;
                    using (var dr = cmd.ExecuteReader())
                        while (dr.Read())
                        {
                            // GetString throws on a NULL or non-string HotelID, which ends the
                            // run. Both lists are created here because later code adds to them and
                            // loops over them without null checks.
                            var h = new HrHotel { HotelID = dr.GetString(0), Photos = new List<HrPhoto>(), Maps = new List<HrPhoto>() };
                            hotels.Add(h);

                            // For example, basePath "C:\App" and ID "ABCDEFGHIJ01" give
                            // "C:\App\Hotel\LocationMap\ABCDEF\GH\IJ\ABCDEFGHIJ01\".
                            var dir = basePath + @"\Hotel\LocationMap\" + GetImgPath(h.HotelID);
                            if (Directory.Exists(dir))
                            {
                                var dirInfo = new DirectoryInfo(dir);
                                // Each pattern is searched on its own and its results appended, so
                                // files follow imgExts order within a folder. A missing folder
                                // leaves the list empty.
                                foreach (var item in imgExts)
                                {
                                    FileInfo[] fils = dirInfo.GetFiles(item, SearchOption.TopDirectoryOnly);
                                    foreach (FileInfo fi in fils)
                                    {
                                        // Map entries carry only paths; they get no Gen_Photo row,
                                        // only img tags and a file copy.
                                        h.Maps.Add(new HrPhoto
                                        {
                                            OldPath = fi.FullName,
                                            NewPath = webSitePath + h.HotelID + @"\LocationMap\" + fi.Name,
                                            WebPath = mapPath + h.HotelID + "/LocationMap/" + fi.Name
                                        });
                                    }
                                }
                            }
                        }
                }

                // The gallery scan runs after the reader is closed, over the collected hotels.
                foreach (var h in hotels)
                {
                    var dir = basePath + @"\Hotel\PhotoGallery\" + GetImgPath(h.HotelID);
                    if (Directory.Exists(dir))
                    {
                        var dirInfo = new DirectoryInfo(dir);
                        foreach (var item in imgExts)
                        {
                            FileInfo[] fils = dirInfo.GetFiles(item, SearchOption.TopDirectoryOnly);
                            foreach (FileInfo fi in fils)
                            {
                                // PhotoType 1 marks hotel gallery photos; room photos below use 0.
                                h.Photos.Add(new HrPhoto
                                {
                                    PhotoType = 1,
                                    Status = 0,
                                    CreateDate = fi.CreationTime,
                                    CreateBy = "admin",
                                    PhotoTitle = fi.Name,
                                    OldPath = fi.FullName,
                                    NewPath = webSitePath + h.HotelID + @"\Photo\" + fi.Name,
                                    WebPath = mapPath + h.HotelID + "/Photo/" + fi.Name
                                });
                            }
                        }
                    }
                }


                var rooms = new List<HrRoom>();
                using (var cmd = new SqlCommand("SELECT RoomID,HotelID,RefNo_ForRoom FROM Gen_Rooms", cnn))
                {
                    cmd.CommandTimeout = int.MaxValue;
                    using (var dr = cmd.ExecuteReader())
                        while (dr.Read())
                        {
                            // RefNo uses ToString on the raw value, so a NULL column gives an
                            // empty string and the room is skipped below instead of throwing.
                            rooms.Add(new HrRoom
                            {
                                RoomID = dr.GetString(0),
                                HotelID = dr.GetString(1),
                                RefNo = dr[2].ToString(),
                                Photos = new List<HrPhoto>(),
                            });
                        }
                }
                foreach (var r in rooms)
                {
                    if (string.IsNullOrEmpty(r.RefNo)) continue;

                    // Source folders come from RefNo, but targets come from HotelID, so all rooms
                    // of one hotel share one RoomPhoto folder. Two rooms with the same file name
                    // get the same NewPath, and the later copy overwrites the earlier one.
                    var dir = basePath + @"\Hotel\Rooms\" + GetImgPath(r.RefNo);
                    if (!Directory.Exists(dir)) continue;

                    var dirInfo = new DirectoryInfo(dir);
                    foreach (var item in imgExts)
                    {
                        FileInfo[] fils = dirInfo.GetFiles(item, SearchOption.TopDirectoryOnly);

                        foreach (FileInfo fi in fils)
                        {
                            // Names starting with "S_" have the thumbnail form this method writes,
                            // so they are not imported. Hotel galleries have no such filter.
                            if (fi.Name.StartsWith("S_"))
                                continue;

                            r.Photos.Add(new HrPhoto
                            {
                                PhotoType = 0,
                                Status = 0,
                                CreateDate = fi.CreationTime,
                                CreateBy = "admin",
                                PhotoTitle = fi.Name,
                                OldPath = fi.FullName,
                                NewPath = webSitePath + r.HotelID + @"\RoomPhoto\" + fi.Name,
                                WebPath = mapPath + r.HotelID + "/RoomPhoto/" + fi.Name
                            });
                        }
                    }
                }

                // With "Only Copy Files" checked, the database is left untouched and the run goes
                // straight to copying.
                if (!onlyCopyFiles)
                {
                    // Leaving this block without Complete rolls back every update and insert
                    // below.
                    using (var tran = new TransactionScope(TransactionScopeOption.RequiresNew, new TimeSpan(5, 0, 0)))
                    {
                        // The connection was opened before the scope, so it joins it here.
                        cnn.EnlistTransaction(Transaction.Current);

                        // Appends to all three Transportation columns. isnull turns NULL into ''
                        // so the concatenation does not yield NULL. Another run appends the same
                        // tags again.
                        using (var cmd = new SqlCommand("UPDATE Gen_Hotels SET Transportation=Convert(nvarchar(max),isnull(Transportation,''))+@location,TransportationCS=Convert(nvarchar(max),isnull(TransportationCS,''))+@location,TransportationCT=Convert(nvarchar(max),isnull(TransportationCT,''))+@location WHERE HotelID=@hotelID", cnn))
                        {
                            cmd.CommandTimeout = int.MaxValue;
                            cmd.Parameters.Add(new SqlParameter("@location", SqlDbType.NVarChar));
                            cmd.Parameters.Add(new SqlParameter("@hotelID", SqlDbType.NVarChar, 18));

                            foreach (var h in hotels)
                            {
                                if (h.Maps.Count == 0) continue;

                                var loc = string.Empty;
                                foreach (var p in h.Maps)
                                {
                                    // For example, maps a.jpg and b.png give two "<br /><img
                                    // src='...' alt='' />" pieces in list order. HtmlEncode keeps
                                    // a quote in a file name from ending the src attribute.
                                    loc += string.Format("<br /><img src='{0}' alt='' />", System.Net.WebUtility.HtmlEncode(p.WebPath));
                                }

                                // The parameters are created once; only their values change for
                                // each hotel.
                                cmd.Parameters[0].Value = loc;
                                cmd.Parameters[1].Value = h.HotelID;
                                cmd.ExecuteNonQuery();
                            }
                            cmd.Parameters.Clear();
                        }

                        using (var cmd = new SqlCommand("INSERT INTO Gen_Photo(PhotoID,HotelID,RoomID,PhotoName,PhotoTitle,PhotoType,Status,CreateBy,CreateDate) VALUES(@PhotoID,@HotelID,@RoomID,@PhotoName,@PhotoTitle,@PhotoType,@Status,@CreateBy,@CreateDate)", cnn))
                        {
                            cmd.CommandTimeout = int.MaxValue;
                            cmd.Parameters.Add(new SqlParameter("@PhotoID", SqlDbType.NVarChar, 50));
                            cmd.Parameters.Add(new SqlParameter("@HotelID", SqlDbType.NVarChar, 18));
                            cmd.Parameters.Add(new SqlParameter("@RoomID", SqlDbType.NVarChar, 18));
                            cmd.Parameters.Add(new SqlParameter("@PhotoName", SqlDbType.NVarChar, 1000));
                            cmd.Parameters.Add(new SqlParameter("@PhotoTitle", SqlDbType.NVarChar, 500));
                            cmd.Parameters.Add(new SqlParameter("@PhotoType", SqlDbType.Int));
                            cmd.Parameters.Add(new SqlParameter("@Status", SqlDbType.Int, 0));
                            cmd.Parameters.Add(new SqlParameter("@CreateBy", SqlDbType.NVarChar, 50));
                            cmd.Parameters.Add(new SqlParameter("@CreateDate", SqlDbType.DateTime));

                            foreach (var h in hotels)
                            {
                                // Sorting by file name picks an ordinal-insensitive,
                                // culture-aware first name as the title picture. The same order
                                // sets Status, TitlePic and the later copy order.
                                h.Photos.Sort((x, y) => x.PhotoTitle.CompareTo(y.PhotoTitle));
                                for (int i = 0; i < h.Photos.Count; i++)
                                {
                                    var p = h.Photos[i];
                                    // GetRndString returns 20 characters, which fits the
                                    // 50-character parameter.
                                    cmd.Parameters[0].Value = GetRndString();
                                    cmd.Parameters[1].Value = h.HotelID;
                                    // Hotel photos belong to no room.
                                    cmd.Parameters[2].Value = DBNull.Value;
                                    // PhotoName is stored relative to mapPath, so
                                    // "/hr/UplodeFiles/image/H1/Photo/a.jpg" becomes
                                    // "H1/Photo/a.jpg".
                                    cmd.Parameters[3].Value = p.WebPath.Replace(mapPath, string.Empty);
                                    cmd.Parameters[4].Value = p.PhotoTitle;
                                    cmd.Parameters[5].Value = p.PhotoType;
                                    // Status is 1 only for the first photo of each hotel, the
                                    // one chosen as TitlePic below. All the others get 0.
                                    cmd.Parameters[6].Value = i == 0 ? 1 : 0;
                                    cmd.Parameters[7].Value = p.CreateBy;
                                    cmd.Parameters[8].Value = p.CreateDate;
                                    cmd.ExecuteNonQuery();
                                }
                            }
                            cmd.Parameters.Clear();
                        }

                        // Runs after the sort above, so Photos[0] is the photo that got Status 1.
                        // Hotels without photos keep their TitlePic. This command keeps the
                        // default timeout.
                        using (var cmd = new SqlCommand("UPDATE Gen_Hotels SET TitlePic = @TitlePic WHERE HotelID = @HotelID", cnn))
                        {
                            cmd.Parameters.Add(new SqlParameter("@TitlePic", SqlDbType.NVarChar, 255));
                            cmd.Parameters.Add(new SqlParameter("@HotelID", SqlDbType.NVarChar, 50));

                            foreach (var h in hotels)
                            {
                                if (h.Photos.Count > 0)
                                {
                                    cmd.Parameters[0].Value = h.Photos[0].WebPath.Replace(mapPath, string.Empty);
                                    cmd.Parameters[1].Value = h.HotelID;
                                    cmd.ExecuteNonQuery();
                                }
                            }
                            cmd.Parameters.Clear();
                        }


                        // Room rows do not set Status.
                        using (var cmd = new SqlCommand("INSERT INTO Gen_Photo(PhotoID,HotelID,RoomID,PhotoName,PhotoTitle,PhotoType,CreateBy,CreateDate) VALUES(@PhotoID,@HotelID,@RoomID,@PhotoName,@PhotoTitle,@PhotoType,@CreateBy,@CreateDate)", cnn))
                        {
                            cmd.CommandTimeout = int.MaxValue;
                            cmd.Parameters.Add(new SqlParameter("@PhotoID", SqlDbType.NVarChar, 50));
                            cmd.Parameters.Add(new SqlParameter("@HotelID", SqlDbType.NVarChar, 18));
                            cmd.Parameters.Add(new SqlParameter("@RoomID", SqlDbType.NVarChar, 18));
                            cmd.Parameters.Add(new SqlParameter("@PhotoName", SqlDbType.NVarChar, 1000));
                            cmd.Parameters.Add(new SqlParameter("@PhotoTitle", SqlDbType.NVarChar, 500));
                            cmd.Parameters.Add(new SqlParameter("@PhotoType", SqlDbType.Int));
                            cmd.Parameters.Add(new SqlParameter("@CreateBy", SqlDbType.NVarChar, 50));
                            cmd.Parameters.Add(new SqlParameter("@CreateDate", SqlDbType.DateTime));

                            foreach (var r in rooms)
                            {
                                if (string.IsNullOrEmpty(r.RefNo)) continue;
                                foreach (var p in r.Photos)
                                {
                                    cmd.Parameters[0].Value = GetRndString();
                                    cmd.Parameters[1].Value = r.HotelID;
                                    cmd.Parameters[2].Value = r.RoomID;
                                    cmd.Parameters[3].Value = p.WebPath.Replace(mapPath, string.Empty);
                                    cmd.Parameters[4].Value = p.PhotoTitle;
                                    cmd.Parameters[5].Value = p.PhotoType;
                                    cmd.Parameters[6].Value = p.CreateBy;
                                    cmd.Parameters[7].Value = p.CreateDate;
                                    cmd.ExecuteNonQuery();
                                }
                            }
                            cmd.Parameters.Clear();
                        }
                        // Commits only after all three steps have succeeded.
                        tran.Complete();
                    }
                }


                // Copying starts after the commit. An exception here leaves the committed rows in
                // place and the later files uncopied.
                foreach (var h in hotels)
                {
                    foreach (var p in h.Maps)
                    {
                        // File.Copy does not create folders, so the target folder is made first.
                        CreateFolder(p.NewPath);
                        // Overwrite is true, so another run replaces earlier copies.
                        File.Copy(p.OldPath, p.NewPath, true);
                    }
                    foreach (var p in h.Photos)
                    {
                        CreateFolder(p.NewPath);
                        File.Copy(p.OldPath, p.NewPath, true);
                        var small = AddFileNamePrefix(p.NewPath, "S_");
                        // The thumbnail is made only when missing, so another run keeps an
                        // existing "S_" file even if the source changed. It is built from the
                        // copied file, and using releases the Bitmap's hold on that file.
                        if (!File.Exists(small))
                        {
                            using (var img = new Bitmap(Path.GetFullPath(p.NewPath)))
                            using (var smallImg = img.Thumbnail(140, 100, ThumbnailMode.Proportion))
                                smallImg.Save(Path.GetFullPath(small));
                        }
                    }
                }

                // Room photos get the same copy and thumbnail steps; maps above get no thumbnail.
                foreach (var r in rooms)
                {
                    foreach (var p in r.Photos)
                    {
                        CreateFolder(p.NewPath);
                        File.Copy(p.OldPath, p.NewPath, true);

                        var small = AddFileNamePrefix(p.NewPath, "S_");
                        if (!File.Exists(small))
                        {
                            using (var img = new Bitmap(Path.GetFullPath(p.NewPath)))
                            {
                                using (var smallImg = img.Thumbnail(140, 100, ThumbnailMode.Proportion))
                                {
                                    smallImg.Save(Path.GetFullPath(small));
                                }
                            }

                        }
                    }
                }

                // Shown from the worker thread.
                MessageBox.Show("Convert success.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Shows the full exception text, including the stack trace.
                MessageBox.Show(ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This is the only place the controls are restored, so the form stays locked until
                // the run ends, whether it succeeded or failed.
                if (cnn != null) { cnn.Dispose(); }
                btnDoConvert.Text = "Do Convert";
                btnDoConvert.Enabled = true;
                btnTestHRConnection.Enabled = true;
                btnDialog.Enabled = true;
                btnWebPath.Enabled = true;
                checkOnlyFiles.Enabled = true;
                txtAppPath.ReadOnly = false;
                txtHRConnectionString.ReadOnly = false;
                textWebSiteName.ReadOnly = false;
                textWebSitePath.ReadOnly = false;
            }
        }

        /// <summary>
        /// Keeps everything before the last backslash, so
        /// "D:\Site\UplodeFiles\image\H1\Photo\a.jpg" gives "...\H1\Photo". CreateDirectory also
        /// makes missing parent folders. Every NewPath is built with backslash segments.
        /// </summary>
        private void CreateFolder(string file)
        {
            var dir = file.Substring(0, file.LastIndexOf('\\'));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// Splits the first ten characters 6/2/2, so "ABCDEFGHIJ01" gives
        /// "ABCDEF\GH\IJ\ABCDEFGHIJ01\". IDs shorter than ten characters make Substring throw,
        /// which ends the run through DoConvert's catch.
        /// </summary>
        private string GetImgPath(string id)
        {
            return id.Substring(0, 6) + @"\" + id.Substring(6, 2) + @"\" + id.Substring(8, 2) + @"\" + id + @"\";
        }
        /// <summary>
        /// Same split as GetImgPath, with forward slashes for URLs.
        /// </summary>
        private string GetImgUri(string id)
        {
            return id.Substring(0, 6) + @"/" + id.Substring(6, 2) + @"/" + id.Substring(8, 2) + @"/" + id + @"/";
        }

        /// <summary>
        /// Created once per form and reused by every GetRndString call.
        /// </summary>
        private Random rand = new Random();
        /// <summary>
        /// Holds every ID this form has issued; it grows for the form's lifetime and is searched
        /// linearly.
        /// </summary>
        private List<string> ids = new List<string>();
        /// <summary>
        /// Builds a 16-digit timestamp to hundredths plus rand.Next(1000, 9999), which gives 1000
        /// to 9998 and so always 4 digits: 20 characters in all. It loops until the value is not in
        /// ids, so IDs differ within this form; they are not checked against the table.
        /// </summary>
        private string GetRndString()
        {
            string kid;
            do
            {
                kid = DateTime.Now.ToString("yyyyMMddHHmmssff") + rand.Next(1000, 9999);
            } while (ids.Contains(kid));
            ids.Add(kid);
            return kid;
        }

        /// <summary>
        /// Both Browse buttons use the same dialog. On cancel, the text box keeps its text.
        /// </summary>
        private void btnDialog_Click(object sender, EventArgs e)
        {
            DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                txtAppPath.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void btnWebPath_Click(object sender, EventArgs e)
        {
            DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                textWebSitePath.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// One per Gen_Hotels row: Photos get Gen_Photo rows, copies and thumbnails; Maps get only
        /// img tags and copies.
        /// </summary>
        class HrHotel
        {
            public string HotelID { get; set; }
            public List<HrPhoto> Photos;
            public List<HrPhoto> Maps { get; set; }
        }

        /// <summary>
        /// RefNo names the source folder, while HotelID names the target folder and the Gen_Photo
        /// hotel.
        /// </summary>
        class HrRoom
        {
            public string HotelID { get; set; }
            public string RoomID { get; set; }
            public string RefNo { get; set; }
            public List<HrPhoto> Photos;
        }

        /// <summary>
        /// OldPath is the source file, NewPath the target file under webSitePath, and WebPath the
        /// same file as a URL under mapPath. Map entries set only these three paths.
        /// </summary>
        class HrPhoto
        {
            public string PhotoTitle { get; set; }
            public int PhotoType { get; set; }
            public int Status { get; set; }
            public string CreateBy { get; set; }
            public DateTime CreateDate { get; set; }
            public string OldPath { get; set; }
            public string NewPath { get; set; }
            public string WebPath { get; set; }
        }

        /// <summary>
        /// Searched one pattern at a time in this order, which sets the order in which files are
        /// found.
        /// </summary>
        private string[] imgExts = new[] { "*.jpg", "*.gif", "*.jpeg", "*.png", "*.bmp" };

    }
}
