/*
 * Tests the picture capture screen and the import of a protocol's additional pictures, each test
 * using its own temporary folder and SQLite file. The constructor points the shared image, temp
 * and external-picture folders into that folder and sets stored pictures to 60 pixels high. Open
 * builds a protocol with pictures and shows it in a MainForm, and Call and Field reach the form's
 * non-public methods and fields by reflection. Two tests also set up an XafApplication to run the
 * clone action and the protocol controller. Dispose releases the form, resets AutoMapper's static
 * mapper and deletes the folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using FENNELIX.Base;
using IxreTro.Module;
using IxreTro.Module.Win;
using IxreTro.Module.Win.Controllers;
using IxreTro.Module.Win.WinForms;
using PririRa.BO;
using PririRa.Shared;
using Xunit;

namespace IxreTro.Tests
{
    /// <summary>The picture capture screen (MainForm) and the protocol's additional pictures, under Xvfb.</summary>
    public class CaptureTests : IDisposable
    {
        static CaptureTests() { new IxreTroModule().Dispose(); }

        /// <summary>
        /// A new GUID per test instance; the folder holds the images, temp and external-picture
        /// folders and the database.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "capture-" + Guid.NewGuid().ToString("N"));
        readonly string connection;
        MainForm form;

        public CaptureTests()
        {
            // These folders are static and read by the code under test, so each test points them
            // into its own folder before use.
            SharedUtil.ImagesFolder = Path.Combine(dir, "Images");
            SharedUtil.TempFolder = Path.Combine(dir, "Temp");
            SharedUtil.DefaultExtPicFolder = Path.Combine(dir, "ExtPic");
            foreach (var d in new[] { SharedUtil.ImagesFolder, SharedUtil.TempFolder, SharedUtil.DefaultExtPicFolder }) Directory.CreateDirectory(d);
            // Stored JPEGs are scaled to this height, which several tests check as 60.
            ImageIO.StoredPictureHeight = 60;
            connection = "Data Source=" + Path.Combine(dir, "db.sqlite");
        }

        /// <summary>
        /// The mapper is static, so resetting it lets the next test's module set it up again. A
        /// folder that is still locked is left behind instead of failing the test.
        /// </summary>
        public void Dispose() { form?.Dispose(); AutoMapper.Mapper.Reset(); try { Directory.Delete(dir, true); } catch (IOException) { } }

        /// <summary>
        /// The resolution is set explicitly to 96 dpi so the test bitmaps have a defined
        /// resolution.
        /// </summary>
        static Bitmap Pic(int width, int height)
        {
            var b = new Bitmap(width, height);
            b.SetResolution(96, 96);
            return b;
        }

        /// <summary>A protocol with pictures 1..count (picture 2 with two details), shown on the capture screen.</summary>
        Protocol Open(int count)
        {
            // The data comes from a separate provider on the same file. The protocol with its
            // commission, office location and pictures is committed before the form opens.
            var uow = new XPObjectSpaceProvider(connection).CreateObjectSpace().GetUnitOfWork();
            var prot = new Protocol(uow) { Bezeichnung = "P", Commission = new Commission(uow) { Bezeichnung = "C" }, Buerostandort = new Standort(uow), Aufnahmedatum = DateTime.Today };
            for (int i = 1; i <= count; i++)
            {
                var pic = new Picture(uow) { Protocol = prot, Number = i, Title = "p" + i, Stockwerk = "EG", Image = Pic(80, 60) };
                if (i == 2) for (int d = 1; d <= 2; d++) new DetailPicture(uow) { Picture = pic, Number = d, Index = d, Image = Pic(40, 30) };
            }
            uow.CommitChanges();
            // Kept in a field so Dispose can release it, and so Call and Field work on it.
            form = new MainForm { Protocol = prot };
            form.Show();
            // Pumps pending messages so the form finishes loading before the test calls into it.
            System.Windows.Forms.Application.DoEvents();
            return prot;
        }

        object Call(string name, params object[] args)
        {
            // The overload is chosen from the runtime types of the arguments, so a null argument
            // cannot be passed.
            return typeof(MainForm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(form, args);
        }

        object Field(string name) { return typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form); }
        /// <summary>
        /// Queried through the protocol's own session and ordered by number.
        /// </summary>
        static Picture[] Pictures(Protocol prot) { return prot.Session.Query<Picture>().Where(p => p.Protocol == prot).OrderBy(p => p.Number).ToArray(); }
        /// <summary>
        /// Image files are named after the object's Oid in the images folder.
        /// </summary>
        static string File(PictureBase p) { return Path.Combine(SharedUtil.ImagesFolder, p.Oid + ".jpg"); }

        [Fact]
        public void StoredPictureIsNumberedAfterTheLastAndWrittenAsJpeg()
        {
            var prot = Open(2);
            // An 800 × 600 picture, passed with an empty argument array.
            Call("StorePicture", Pic(800, 600), new object[0]);
            var added = Pictures(prot).Last();
            Assert.Equal(3, added.Number);
            Assert.Equal("EG", added.Stockwerk); // carried over from the picture shown before
            // The stored height is the configured 60, whatever the size of the source picture.
            using (var jpeg = Image.FromFile(File(added))) Assert.Equal(60, jpeg.Height);
            Assert.Same(added, ((System.Windows.Forms.Control)Field("selectedPictureBox")).Tag); // shown in the reel and selected
        }

        [Fact]
        public void DeletingAPictureRenumbersTheOthersAndRemovesItsDetails()
        {
            var prot = Open(3);
            var second = Pictures(prot)[1];
            // The file paths are collected before the delete, while the detail pictures can still
            // be reached.
            var files = second.DetailPictures.Select(File).Concat(new[] { File(second) }).ToArray();
            Call("DeletePicture", second);
            // The remaining pictures close the gap: p3 goes from number 3 to 2.
            Assert.Equal(new[] { "p1:1", "p3:2" }, Pictures(prot).Select(p => p.Title + ":" + p.Number));
            Assert.Empty(prot.Session.Query<DetailPicture>());
            Assert.DoesNotContain(files, System.IO.File.Exists);
        }

        [Fact]
        public void DroppingAPictureOnAnotherReordersThem()
        {
            var prot = Open(3);
            var pics = Pictures(prot);
            // Dropping the first picture on the third moves it to the last place, and the other
            // two move up.
            Call("DropPictureOnPicture", pics[0], pics[2]);
            Assert.Equal(new[] { "p2", "p3", "p1" }, Pictures(prot).Select(p => p.Title));
        }

        [Fact]
        public void ExternalDetailsAreResizedOrShownAsPlaceholder()
        {
            var prot = Open(1);
            using (var big = new Bitmap(400, 300)) big.Save(Path.Combine(SharedUtil.DefaultExtPicFolder, "101.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg); // a JPEG without resolution
            // "101" has a file in the external folder, while "999" has none.
            Call("CreateDetailWithExtPicture", "101", Rissklasse.Fein, 0.5, 0.25);
            Call("CreateDetailWithExtPicture", "999", Rissklasse.Breit, 0.1, 0.1);
            var details = Pictures(prot)[0].DetailPictures.OrderBy(d => d.Index).ToArray();
            // The external file itself is rewritten at the stored height of 60.
            using (var resized = Image.FromFile(Path.Combine(SharedUtil.DefaultExtPicFolder, "101.jpg"))) Assert.Equal(60, resized.Height);
            // The detail with a real picture is shown in the report and keeps the flag position
            // 0.25 it was given.
            Assert.True(details[0].ShowInReport);
            Assert.Equal(0.25, details[0].FlagY);
            // The missing picture is not shown in the report and gets the placeholder resource
            // image.
            Assert.False(details[1].ShowInReport);
            using (var placeholder = SharedUtil.GetResourceImageByName("IxreTro.Module.Win.Resources.extpic.jpg"))
                Assert.Equal(placeholder.Size, details[1].Image.Size);
        }

        [Fact]
        public void NewDetailOnAPictureWithoutFreeTextClassOffersUnspecified()
        {
            var pic = Pictures(Open(1))[0];
            SharedUtil.PreviousRissklasse = Rissklasse.Unspecified;
            using (var nd = new NewDetailForm(pic.FreitextRissklasse, SharedUtil.DefaultExtPicFolder)) // as a click on the main picture asks
            {
                Assert.Equal("", nd.Controls.OfType<System.Windows.Forms.ComboBox>().Single().Text); // null would stall Mono's window creation
                nd.Show();
                Assert.Equal(Rissklasse.Unspecified, nd.Rissklasse);
            }
        }

        [Fact]
        public void PictureInfosKeepTheProtocolsOtherObject()
        {
            var prot = Open(1); // a protocol without Zustandsprotokolle
            prot.AnderesObjekt = "Garten";
            // Assigning the picture to the control must leave AnderesObjekt unchanged.
            using (var infos = new PictureInfosInPlace { Picture = Pictures(prot)[0] })
                Assert.Equal("Garten", prot.AnderesObjekt);
        }

        [Fact]
        public void SnapshotBeforeTheFirstFrameIsIgnored()
        {
            // StorePicture throws, so the test fails if a snapshot tries to store anything.
            using (var cam = new CameraForm { StorePicture = (b, a) => throw new InvalidOperationException("nothing to store") })
            {
                var player = typeof(CameraForm).GetField("videoSourcePlayer", BindingFlags.NonPublic | BindingFlags.Instance);
                // A new player that has received no frame is put into the form.
                player.SetValue(cam, Activator.CreateInstance(player.FieldType)); // no frame has arrived yet
                typeof(CameraForm).GetMethod("btnSnapshot_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cam, new object[] { null, EventArgs.Empty });
            }
        }

        class App : XafApplication { }

        [Fact]
        public void CaptureScreenOpensOnAClonedProtocolWithItsImages()
        {
            var prot = Open(2);
            // A plain XafApplication with no window, set up with the modules the clone needs.
            var app = new App { ConnectionString = connection };
            app.Modules.AddRange(new ModuleBase[] { new IxreTroWindowsFormsModule(), new FENNELIXMainBaseModule() });
            AutoMapper.Mapper.Reset(); // the module initializes it again
            app.Setup();
            View copyView = null;
            // Captures the view that the clone action shows, which holds the copy.
            app.ViewShown += (s, e) => copyView = e.TargetFrame.View;
            var os = app.CreateObjectSpace();
            var frame = app.CreateFrame(TemplateContext.View);
            frame.SetView(app.CreateDetailView(os, os.GetObject(prot)));
            var clone = frame.GetController<CloneObjectViewController>();
            clone.CloneObjectAction.DoExecute(clone.CloneObjectAction.Items[0]);
            // The copy is committed so that a new object space can load it.
            copyView.ObjectSpace.CommitChanges();
            form.Dispose();
            // The cloned protocol is loaded through a new provider, so it comes from the database
            // file.
            form = new MainForm { Protocol = new XPObjectSpaceProvider(connection).CreateObjectSpace().GetObjectByKey<Protocol>(((Protocol)copyView.CurrentObject).Oid) };
            form.Show();
            var pics = Pictures(form.Protocol);
            Assert.Equal(new[] { "p1", "p2" }, pics.Select(p => p.Title));
            // Every picture and detail of the copy has its own image file, so the images were
            // copied along with the objects.
            Assert.All(pics.Concat<PictureBase>(pics[1].DetailPictures), p => Assert.True(System.IO.File.Exists(File(p))));
        }

        [Fact]
        public void ImportedAdditionalPicturesAreNumberedAfterTheLast()
        {
            var app = new App { ConnectionString = connection };
            app.Modules.Add(new IxreTroWindowsFormsModule());
            AutoMapper.Mapper.Reset(); // the module initializes it again
            app.Setup();
            var os = app.CreateObjectSpace();
            var prot = os.CreateObject<Protocol>();
            os.CommitChanges();
            var frame = app.CreateFrame(TemplateContext.View);
            frame.SetView(app.CreateDetailView(os, prot));
            var files = new[] { "a.png", "b.png" }.Select(n => Path.Combine(dir, n)).ToArray();
            foreach (var f in files) using (var b = Pic(80, 60)) b.Save(f);
            // The import method is non-public and is invoked by reflection with the two PNG files.
            typeof(ProtocolController).GetMethod("ImportAdditionalPictures", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(frame.GetController<ProtocolController>(), new object[] { files });
            var bad = Path.Combine(dir, "c.png");
            System.IO.File.WriteAllText(bad, "no image");
            // A file that is not an image makes the import throw. Reflection wraps the exception
            // in TargetInvocationException, hence ThrowsAny.
            Assert.ThrowsAny<Exception>(() => typeof(ProtocolController).GetMethod("ImportAdditionalPictures", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(frame.GetController<ProtocolController>(), new object[] { new[] { bad } }));
            os.CommitChanges(); // the failed import left nothing behind to save
            var read = new XPObjectSpaceProvider(connection).CreateObjectSpace().GetObjects<AdditionalPicture>().OrderBy(p => p.Number);
            // Names come from the file names and are numbered 1 and 2 in the order given.
            Assert.Equal(new[] { "a:1", "b:2" }, read.Select(p => p.Name + ":" + p.Number));
        }
    }
}
