/*
 * Exercises Form1 end to end. Each test gets a newly shown form and its own temporary folder,
 * fills the four text fields by control name, clicks buttons through Driver and compares the
 * caption and text of the resulting message box. The conversion tests build a small TravelInfo
 * tree of blank pictures and matching Gen_Hotels and Gen_Rooms rows in a StandIn database, then
 * run the conversion. Afterwards they check the copied files and thumbnail sizes, and either the
 * rows written to Gen_Hotels and Gen_Photo or that the database was left as it was.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HRPhotoConvert.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each Fact gets its own form and temp path, and
    /// Dispose removes both afterwards.
    /// </summary>
    public class FormTests : IDisposable
    {
        private readonly Form1 form = new Form1();
        /// <summary>
        /// This is only a path. The folder exists once a test writes into it, which is why Dispose
        /// checks Directory.Exists before deleting.
        /// </summary>
        private readonly string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public FormTests()
        {
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            if (Directory.Exists(temp)) Directory.Delete(temp, true);
        }

        private void Fill(string connection, string app, string sitePath, string siteName)
        {
            Driver.Find<TextBox>(form, "txtHRConnectionString").Text = connection;
            Driver.Find<TextBox>(form, "txtAppPath").Text = app;
            Driver.Find<TextBox>(form, "textWebSitePath").Text = sitePath;
            Driver.Find<TextBox>(form, "textWebSiteName").Text = siteName;
        }

        private static void Picture(string path, int width, int height)
        {
            // The nested folders are created first because Bitmap.Save does not create them. A
            // path ending in .png is saved as PNG and any other as JPEG.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var image = new Bitmap(width, height))
                image.Save(path, path.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Jpeg);
        }

        private static Size SizeOf(string path)
        {
            // Disposing the image releases the file, which Image.FromFile keeps open while the
            // image lives, so Dispose can later delete the folder.
            using (var image = Image.FromFile(path)) return image.Size;
        }

        [Fact]
        public void StartShowsTheValuesOfAppConfig()
        {
            // Expects the form, created without any Fill, to show the configured connection
            // string, site name and site path.
            Assert.Equal("Data Source=127.0.0.1,1433;Initial Catalog=HRTest;User ID=tester;Password=test", Driver.Find<TextBox>(form, "txtHRConnectionString").Text);
            Assert.Equal("TestSite", Driver.Find<TextBox>(form, "textWebSiteName").Text);
            Assert.Equal("TestSitePath", Driver.Find<TextBox>(form, "textWebSitePath").Text);
        }

        [Fact]
        public void TestConnection()
        {
            using (var db = new StandIn())
            {
                // A connection string of only a space counts as empty.
                Fill(" ", "", "", "");
                Assert.Equal("Information: Please enter connection string.", Driver.Click(form, "btnTestHRConnection"));
                Fill(db.ConnectionString, "", "", "");
                Assert.Equal("Success: Connection success.", Driver.Click(form, "btnTestHRConnection"));
                // FreePort gives a port that nothing listens on any more, so the connection fails,
                // and Connect Timeout=5 limits how long the click waits.
                Fill($"Data Source=127.0.0.1,{StandIn.FreePort()};User ID=sa;Password=test;Connect Timeout=5", "", "", "");
                Assert.Equal("Error: Connection failure.", Driver.Click(form, "btnTestHRConnection"));
            }
        }

        /// <summary>
        /// A TravelInfo folder with hotel HOTELA0001XY (map map.png, photos b.jpg 300x400 and
        /// a.png 400x300) and room ROOM01 of RefNo REFNO00011AB (r1.jpg, and the old thumbnail S_r1.jpg).
        /// </summary>
        private StandIn Prepare()
        {
            // Pictures lie under folders cut from the ID: six, two and two characters, then the
            // full ID. HOTELA0001XY gives HOTELA/00/01, and REFNO00011AB gives REFNO0/00/11.
            var db = new StandIn();
            db.Sql("INSERT INTO Gen_Hotels(HotelID) VALUES(@p0)", "HOTELA0001XY");
            db.Sql("INSERT INTO Gen_Rooms(RoomID, HotelID, RefNo_ForRoom) VALUES(@p0, @p1, @p2)", "ROOM01", "HOTELA0001XY", "REFNO00011AB");
            Picture(Path.Combine(temp, "app", "Hotel", "LocationMap", "HOTELA", "00", "01", "HOTELA0001XY", "map.png"), 50, 50);
            Picture(Path.Combine(temp, "app", "Hotel", "PhotoGallery", "HOTELA", "00", "01", "HOTELA0001XY", "b.jpg"), 300, 400);
            Picture(Path.Combine(temp, "app", "Hotel", "PhotoGallery", "HOTELA", "00", "01", "HOTELA0001XY", "a.png"), 400, 300);
            Picture(Path.Combine(temp, "app", "Hotel", "Rooms", "REFNO0", "00", "11", "REFNO00011AB", "r1.jpg"), 200, 100);
            Picture(Path.Combine(temp, "app", "Hotel", "Rooms", "REFNO0", "00", "11", "REFNO00011AB", "S_r1.jpg"), 10, 10);
            // The app path ends in a backslash and the site name is padded with spaces. DoConvert
            // expects /Site/ in the image links, so the name must be used trimmed.
            Fill(db.ConnectionString, Path.Combine(temp, "app") + "\\", Path.Combine(temp, "site"), " Site ");
            return db;
        }

        private void AssertFilesCopied()
        {
            // Everything lands under the hotel's ID, room pictures included, split into
            // LocationMap, Photo and RoomPhoto.
            var image = Path.Combine(temp, "site", "UplodeFiles", "image", "HOTELA0001XY");
            Assert.True(File.Exists(Path.Combine(image, "LocationMap", "map.png")));
            // The location map is copied but gets no thumbnail.
            Assert.False(File.Exists(Path.Combine(image, "LocationMap", "S_map.png")));
            Assert.True(File.Exists(Path.Combine(image, "Photo", "a.png")));
            Assert.True(File.Exists(Path.Combine(image, "Photo", "b.jpg")));
            Assert.True(File.Exists(Path.Combine(image, "RoomPhoto", "r1.jpg")));
            // Thumbnails keep the ratio. The landscape pictures come to 140 wide (400x300 to
            // 140x105, 200x100 to 140x70) and the portrait one to 100 high (300x400 to 75x100).
            // The 140x70 S_r1.jpg also shows that the new thumbnail replaced the old 10x10 one.
            Assert.Equal(new Size(140, 105), SizeOf(Path.Combine(image, "Photo", "S_a.png")));
            Assert.Equal(new Size(75, 100), SizeOf(Path.Combine(image, "Photo", "S_b.jpg")));
            Assert.Equal(new Size(140, 70), SizeOf(Path.Combine(image, "RoomPhoto", "S_r1.jpg")));
        }

        private static void AssertDatabaseUntouched(StandIn db)
        {
            // Before any conversion the three transport columns and TitlePic are null and
            // Gen_Photo is empty, which is what a skipped or rolled-back conversion must leave.
            Assert.Equal(new string[] { null, null, null, null },
                db.Sql("SELECT Transportation, TransportationCS, TransportationCT, TitlePic FROM Gen_Hotels").Single());
            Assert.Empty(db.Sql("SELECT PhotoID FROM Gen_Photo"));
        }

        [Fact]
        public void DoConvert()
        {
            using (var db = Prepare())
            {
                Assert.Equal("Success: Convert success.", Driver.Click(form, "btnDoConvert"));

                AssertFilesCopied();
                // The map link uses the trimmed site name and goes into all three transport
                // columns, and a.png becomes TitlePic.
                var img = "<br /><img src='/Site/UplodeFiles/image/HOTELA0001XY/LocationMap/map.png' alt='' />";
                Assert.Equal(new[] { img, img, img, "HOTELA0001XY/Photo/a.png" },
                    db.Sql("SELECT Transportation, TransportationCS, TransportationCT, TitlePic FROM Gen_Hotels").Single());
                // Ordering by PhotoName fixes the order a.png, b.jpg, r1.jpg. Hotel photos get
                // PhotoType 1, with Status 1 only for the title picture. The room photo gets
                // PhotoType 0, a null Status and the RoomID found through RefNo_ForRoom. The old
                // S_r1.jpg gets no row.
                var photos = db.Sql("SELECT HotelID, RoomID, PhotoName, PhotoTitle, PhotoType, Status, CreateBy FROM Gen_Photo ORDER BY PhotoName");
                Assert.Equal(new[] { "HOTELA0001XY", null, "HOTELA0001XY/Photo/a.png", "a.png", "1", "1", "admin" }, photos[0]);
                Assert.Equal(new[] { "HOTELA0001XY", null, "HOTELA0001XY/Photo/b.jpg", "b.jpg", "1", "0", "admin" }, photos[1]);
                Assert.Equal(new[] { "HOTELA0001XY", "ROOM01", "HOTELA0001XY/RoomPhoto/r1.jpg", "r1.jpg", "0", null, "admin" }, photos[2]);
                Assert.Equal(3, photos.Count);
                // The button is enabled again once the conversion has finished.
                Assert.True(Driver.Find<Button>(form, "btnDoConvert").Enabled);
            }
        }

        [Fact]
        public void DoConvertUndoesEveryDatabaseChangeWhenAStepFails()
        {
            using (var db = Prepare())
            {
                // The room photo insert, the last database step, is refused.
                db.Sql("CREATE TRIGGER NoRoomPhotos BEFORE INSERT ON Gen_Photo WHEN NEW.RoomID IS NOT NULL BEGIN SELECT RAISE(ABORT, 'refused'); END");
                // Any error message will do; what matters is the state the database is left in.
                Assert.StartsWith("Error: ", Driver.Click(form, "btnDoConvert"));

                // The refused insert is the last step, so the hotel columns written before it must
                // have been rolled back as well.
                AssertDatabaseUntouched(db);
            }
        }

        [Fact]
        public void DoConvertAsksForEachFieldInTurn()
        {
            // Each call blanks one field, in the order the form checks them. A lone backslash
            // counts as an empty path.
            Fill("", "app", "site", "name");
            Assert.Equal("Information: Please enter connection string.", Driver.Click(form, "btnDoConvert"));
            Fill("Data Source=x", "\\", "site", "name");
            Assert.Equal("Information: Please enter TravelInfo application path.", Driver.Click(form, "btnDoConvert"));
            Fill("Data Source=x", "app", "\\", "name");
            Assert.Equal("Information: Please enter HR2010 web site path.", Driver.Click(form, "btnDoConvert"));
            Fill("Data Source=x", "app", "site", " ");
            Assert.Equal("Information: Please enter HR2010 web site name.", Driver.Click(form, "btnDoConvert"));
        }

        [Fact]
        public void OnlyCopyFilesLeavesTheDatabaseAlone()
        {
            using (var db = Prepare())
            {
                // With only files checked, the same files are copied but nothing is written to the
                // database.
                Driver.Find<CheckBox>(form, "checkOnlyFiles").Checked = true;
                Assert.Equal("Success: Convert success.", Driver.Click(form, "btnDoConvert"));

                AssertFilesCopied();
                AssertDatabaseUntouched(db);
            }
        }

        [Fact]
        public void BrowsePutsTheChosenFolderIntoItsField()
        {
            // The private dialog is reached by reflection so its SelectedPath can be set before
            // the click. The answer then presses OK on the dialog's window.
            var dialog = (FolderBrowserDialog)typeof(Form1).GetField("folderBrowserDialog1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
            foreach (var (button, field) in new[] { ("btnDialog", "txtAppPath"), ("btnWebPath", "textWebSitePath") })
            {
                var chosen = Path.Combine(temp, field);
                Directory.CreateDirectory(chosen);
                dialog.SelectedPath = chosen;
                // Driver.Click returns once the answer has run on the dialog, so the field is
                // checked after the dialog has closed.
                Driver.Click(form, button, open => open.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick());
                Assert.Equal(chosen, Driver.Find<TextBox>(form, field).Text);
            }
        }
    }
}
