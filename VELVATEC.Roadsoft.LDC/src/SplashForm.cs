#region using...
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.LDC;
using VELVATEC.Roadsoft.Shared;
#endregion

namespace VELVATEC.Roadsoft.LDC
{
   /// <summary>
   /// Implements a Form that is cuter than a Winforms MessageBox or SplashForm.
   /// </summary>
   public partial class SplashForm : VELVATEC.Roadsoft.Shared.RSLDCBaseForm
   {
      /// <summary>
      /// Static, so every SplashForm draws from one shared generator instead of seeding a new one
      /// each time the form is created.
      /// </summary>
      private static Random _RandomNumGenerator = new Random();

      /// <summary>
      /// Trimmed, lowercased path of the picture chosen by SetPicAndRating; it stays null while the
      /// bundled resource image is shown.
      /// </summary>
      string _PicFile;
      /// <summary>
      /// Created only after SetPicAndRating passes its domain and folder checks; otherwise null.
      /// </summary>
      private FileRatings _FileRatings;

      /// <summary>
      /// Private, so callers must supply a Mode; the designer code builds the controls before the
      /// public constructor adjusts them.
      /// </summary>
      private SplashForm()
      {
         InitializeComponent();
      }

      /// <param name="displayMode">Whether or not this form is being shown as part 
      /// of the application's startup or normal runtime</param>
      public SplashForm( Mode displayMode )
         : this()
      {
         if ((displayMode & Mode.ApplicationStartup) != 0)
         {
         }
         // This overrides the designer's ControlBox = false, so the close box shows unless the
         // HideClose bit (2) is set.
         ControlBox = ( displayMode & Mode.HideClose ) != Mode.HideClose;
         // Example: Mode.HideClose | Mode.Topmost (6) gives no close box and a window that stays
         // above other windows.
         TopMost = ( displayMode & Mode.Topmost ) == Mode.Topmost;

         // Copyright message
         _CopyrightLabel.Text = LDCUtils.CopyrightInfo;
      }

      /// <summary>
      /// The designer sets StartPosition to Manual, so positioning is done here.
      /// </summary>
      void SplashForm_Load( object sender, EventArgs e )
      {
         try
         {
            // Center on the primary screen.
            this.CenterToScreen();
         }
         catch (Exception anyex)
         {
            // The exception is traced under the form's type name and not rethrown, so a
            // positioning error does not stop the form from loading.
            Trace.WriteLine(
               "Swallowed exception (" + anyex.GetType().Name + ") during Form_Load: " + anyex.ToHumanReadableString()
               , this.GetType().Name);
         }
      }

      void SplashForm_Shown( object sender, EventArgs e )
      {
      }

      void ViewImage( string file )
      {
         // Process.Start returns null when no new process is started for the file, and the wait is
         // skipped in that case.
         MethodInvoker launchWithAwait = () =>
         {
         using (Process proc = Process.Start(file) )
            {
               if( proc != null )
                  proc.WaitForExit();
            }
         };

         // The launch and wait run on a thread-pool thread, so the UI thread is not blocked; the
         // callback calls EndInvoke to pick up any exception thrown by the launch.
         launchWithAwait.BeginInvoke(ar =>
            {
               try
               {
                  launchWithAwait.EndInvoke(ar);
               }
               catch (Exception anyex)
               {
                  // Only logged, because nothing else waits on this callback.
                  Trace.WriteLine(
                     "Swallowed exception (" + anyex.GetType().Name + ") viewing image: " + anyex.ToHumanReadableString()
                     , typeof(SplashForm).Name);
               }
            }, null);
      }

      void copySplashImageURLToClipboardToolStripMenuItem_Click( object sender, EventArgs e )
      {
      }

      void gimmeAnotherToolStripMenuItem_Click( object sender, EventArgs e )
      {
      }

      #region Overrides
      /// <summary>
      /// Calls to this method only take effect in builds that define DEBUG.
      /// </summary>
      [Conditional("DEBUG")]
      void SetPicAndRating()
      {
         Opacity = 100;
         // Makes the two debug menu items reachable by right-clicking the image.
         _SplashImage.ContextMenuStrip = _DebugContextMenuStrip;
         // An early return below leaves the designer's image in place and _PicFile unset.
         string file = string.Empty;
         {
            string picDir = @"T:\Roadsoft\Software\RSDevSplashScreens";
            try
            {
               // Returns silently unless the user's domain matches one specific name, and again if
               // the picture folder is missing.
               if( !Environment.UserDomainName.EqualsIgnoreCase("ALMENIX") )
                  return;
               if( !Directory.Exists(picDir) )
                  return;
               // The FileRatings constructor creates an empty ratings file when none exists, which
               // needs write access to this folder.
               _FileRatings = new FileRatings( Path.Combine(picDir, "ratings.dat") );

               List<string> alreadySawTheseFiles = new List<string>();
               string sawthisAlreadyDataFile = SharedUtils.RoamingAppDataPath + "xtmptmptmp.dat";
               if( File.Exists(sawthisAlreadyDataFile) )
                  alreadySawTheseFiles.AddRange( File.ReadAllLines(sawthisAlreadyDataFile) );

               List<string> allFiles = new List<string>(Directory.GetFiles(picDir, "*.jpg"));
               allFiles.AddRange(Directory.GetFiles(picDir, "*.png"));
               allFiles.AddRange(Directory.GetFiles(picDir, "*.gif"));
               // Trimming and lowercasing make these paths match the lines stored in the seen list
               // regardless of case.
               allFiles = allFiles.Select(f => f.Trim().ToLower()).ToList();

               var filesLeftToSee = allFiles.Where(f => !alreadySawTheseFiles.Contains(f)).ToList();
               // After every picture has been seen, the list is emptied on disk and all pictures
               // become candidates again; e.g. with 3 pictures all seen, the next showing picks
               // from all 3 and starts a new list.
               if( filesLeftToSee.Count == 0 )
               {
                  alreadySawTheseFiles.Clear();
                  File.WriteAllLines(sawthisAlreadyDataFile, alreadySawTheseFiles.ToArray());
                  filesLeftToSee = allFiles;
               }

               // With no pictures, Next(0) returns 0 and the lookup throws, which the catch below
               // logs.
               int i = _RandomNumGenerator.Next(filesLeftToSee.Count);
               file = filesLeftToSee[i];

               alreadySawTheseFiles.Add(file);
               // The choice is saved before loading, so a picture that fails to load still counts
               // as seen.
               File.WriteAllLines(sawthisAlreadyDataFile, alreadySawTheseFiles.ToArray());

               Image img = Image.FromFile(file);

               // Example: a 1200x1600 image gives ratio 0.5 and is drawn at 600x800. The ratio is
               // a decimal because integer division would make it 0.
               const int maxHeight = 800;
               if( img.Size.Height > maxHeight )
               {
                  decimal newHeight = maxHeight;
                  decimal ratio = newHeight / img.Size.Height;
                  int newWidth = (int)(img.Size.Width * ratio);

                  Bitmap bm = new Bitmap(newWidth, (int)newHeight);

                  using( Graphics gr = Graphics.FromImage(bm) )
                  {
                     gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                     gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                     gr.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                     gr.DrawImage(img, new Rectangle(0, 0, newWidth, (int)newHeight));
                  }

                  // The PictureBox auto-sizes and the table and form grow and shrink, so the
                  // window resizes to fit the new image.
                  _SplashImage.Image = bm;
               }
               else
               {
                  _SplashImage.Image = img;
               }

               _PicFile = file;
            }
            catch (Exception anyex)
            {
               Trace.WriteLine(
                  "Swallowed exception (" + anyex.GetType().Name + ") trying to be cool: "
                  + anyex.ToHumanReadableString(), this.GetType().Name);
            }
         }
      }

      #region Ratings

      class FileRatings
      {
         string _DataFile;
         Dictionary<string, Dictionary<string, int>> _Ratings;
         
         const char DELIM = '|';
         const char RATINGDELIN = 'ಠ';

         public FileRatings( string dataFile )
         {
            _DataFile = dataFile;

            // No file means no ratings.
            if( !File.Exists(dataFile) )
               File.WriteAllText(dataFile, string.Empty);

            _Ratings = new Dictionary<string, Dictionary<string, int>>();
            ParseDataFile(_DataFile);
         }

      // Parsing the file into the dictionary should have already happened in the constructor,
      // but do it again here to look for changes if nobody else already has the lock.
      // Then set the current user's rating.
      // Get the lock first.


         string Username { [DebuggerStepThrough] get { return Environment.UserDomainName + @"\" + Environment.UserName; } }
         /// <summary>
         /// While this side file exists, the data file is treated as being rewritten; the file
         /// holds the writer's Username.
         /// </summary>
         string LockFile { [DebuggerStepThrough] get { return _DataFile + ".lck"; } }

         internal Dictionary<string, Dictionary<string, int>> Ratings { [DebuggerStepThrough] get { return _Ratings; } }
         /// <summary>
         /// Returns null instead of throwing when the picture has no line in the file.
         /// </summary>
         internal Dictionary<string, int> this[ string filename ]
         {
            [DebuggerStepThrough]
            get { return _Ratings.ContainsKey(filename) ? _Ratings[filename] : null; }
         }

         /// <summary>
         /// Returns 0 both for an unknown picture and for one with no scores; e.g. scores 3 and 4
         /// average to 3.5.
         /// </summary>
         public double AverageRating( string filename )
         {
            double total = 0;
            if( _Ratings.ContainsKey(filename) && _Ratings[filename].Count > 0 )
               total = _Ratings[filename].Average(kvp => kvp.Value);

            return total;
         }

         public int GetMyRating( string filename )
         { return GetRating(filename, Username); }
         /// <summary>
         /// A result of 0 means no score was found for that picture and user.
         /// </summary>
         public int GetRating( string filename, string user )
         {
            int rating = 0;
            if( _Ratings.ContainsKey(filename) )
            {
               Dictionary<string, int> tmp = _Ratings[filename];
               if( tmp.ContainsKey(user) )
                  rating = tmp[user];
            }
            return rating;
         }

         /// <summary>
         /// Clearing first makes a re-read replace the data instead of merging into it. A picture
         /// listed on two lines, or a user listed twice on one line, makes Add throw.
         /// </summary>
         void ParseDataFile( string dataFile )
         {
            _Ratings.Clear();
            using( FileStream fs = File.Open(dataFile, FileMode.OpenOrCreate, FileAccess.Read) )
            using( StreamReader sr = new StreamReader(fs) )
               while( !sr.EndOfStream )
               {
                  // RemoveEmptyEntries drops the empty field after the trailing DELIM that
                  // SetMyRating writes. Lines with fewer than two fields are skipped, as are pairs
                  // that don't split in two or whose score isn't an integer.
                  string[] line = sr.ReadLine().Split(new char[] {FileRatings.DELIM}, StringSplitOptions.RemoveEmptyEntries);

                  if( line.Length >= 2 )
                  {
                     string picfile = line[0];
                     Dictionary<string, int> ratings = new Dictionary<string, int>();
                     for( int i = 1; i < line.Length; i++ )
                     {
                        string[] rating = line[i].Split(new char[] { FileRatings.RATINGDELIN }, StringSplitOptions.RemoveEmptyEntries);
                        if( rating.Length == 2 )
                        {
                           string username = rating[0];
                           int r = -1;
                           if( int.TryParse(rating[1], out r) )
                              ratings.Add(username, r);
                        }
                     }

                     _Ratings.Add(picfile, ratings);
                  }
               }
         }

         /// <summary>
         /// Polls every 250 ms for up to 5 seconds for another writer's lock file to go away. On
         /// timeout it only shows a message naming the holder; otherwise it takes the lock,
         /// re-reads, sets this user's score and rewrites the whole file.
         /// </summary>
         public void SetMyRating( string filename, int rating )
         {
            DateTime now = DateTime.UtcNow;
            TimeSpan elapsed = TimeSpan.Zero;
            TimeSpan wait = TimeSpan.FromSeconds(5);
            while( elapsed < wait && File.Exists(LockFile) )
            {
               Thread.Sleep(250);
               elapsed = DateTime.UtcNow - now;
            }

            if( elapsed >= wait )
            {
               if( File.Exists(LockFile) )
               {
                  string who = File.ReadAllText(LockFile);
                  MessageBox.Show(null, "Waited more than 5 seconds trying to acquire the lock on the ratings datafile.  " + who + " has it locked. WTF?", "Go blame " + who, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
               }
               else
                  MessageBox.Show(null, "Waited more than 5 seconds trying to acquire the lock on teh ratings datafile.  No idea who has the lock.", "NO RATING FOR YOU!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
               try
               {
                  File.WriteAllText(LockFile, Username);

                  // Re-reading after taking the lock keeps this write from overwriting scores that
                  // other users saved after construction.
                  ParseDataFile(_DataFile);
                  
                  if( !_Ratings.ContainsKey(filename) )
                     _Ratings.Add(filename, new Dictionary<string, int>());
                     
                  Dictionary<string, int> ratings = _Ratings[filename];
                  if( ratings.ContainsKey(Username) )
                     ratings[Username] = rating;
                  else
                     ratings.Add(Username, rating);

                  StringBuilder sb = new StringBuilder();
                  foreach( string picfile in _Ratings.Keys )
                  {
                     // Every field, including the last pair, is followed by DELIM.
                     sb.Append(picfile + FileRatings.DELIM);
                     ratings = _Ratings[picfile];
                     foreach( string username in ratings.Keys )
                     {
                        sb.Append(username + FileRatings.RATINGDELIN + ratings[username].ToString() + FileRatings.DELIM);
                     }
                     sb.Append(Environment.NewLine);
                  }

                  File.WriteAllText(_DataFile, sb.ToString());
               }
               finally
               {
                  // Deleting the lock in finally releases it even when the parse or write throws.
                  File.Delete(LockFile);
               }
            }
         }
      }
      #endregion

      /// <summary>
      /// The designer container owns the debug context menu strip, so disposing it frees the menu
      /// too.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing && components != null )
            components.Dispose();
         base.Dispose( disposing );
      }
      #endregion

      /// <summary>
      /// Values combine with |; ApplicationStartup is 0 and has no bit of its own.
      /// </summary>
      [Flags]
      public enum Mode : int
      {
         ApplicationStartup = 0,
         Details = 1,
         HideClose = 2,
         Topmost = 4,
      }
   }
}
