/*
 * Windows-side sign library item that decodes the item's image bytes into a System.Drawing.Image
 * for display. It falls back to the EmptySignImage resource when the bytes are null or cannot be
 * decoded. DisplayImage owns that image: replacing it disposes the previous one and raises a
 * change notification named "Image". GetResizedImage is a static helper that shrinks oversized
 * images to fit within 350 by 350 pixels.
 */
using System;
using System.Linq;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace VELVATEC.Roadsoft.LDC.Sign
{
   public class SignLibraryItemWindows : SignLibraryItem
   {
       private Image _CurrentDisplayImage;

       /// <summary>
       /// Scales by the smaller of the two ratios, so the aspect ratio is kept and both sides fit.
       /// For example, 700 by 350 gives ratios 0.5 and 1.0, so 0.5 is used and the result is 350 by
       /// 175. An image already within bounds is returned as the same instance. A resized one is a
       /// new image and the input is disposed, so callers must use only the returned value.
       /// </summary>
       public static Image GetResizedImage( Image image )
       {
          int maxWidth = 350;
          int maxHeight = 350;

          Image ret;

          if (image.Width > maxWidth || image.Height > maxHeight)
          {
              double ratioX = maxWidth  / (double)image.Width;
              double ratioY = maxHeight / (double)image.Height;
              double ratio = Math.Min(ratioX, ratioY);

              int newHeight = Convert.ToInt32( image.Height * ratio );
              int newWidth = Convert.ToInt32( image.Width * ratio );

              // The thumbnail is written to a PNG stream and read back as a separate image.
              Image newImage = image.GetThumbnailImage(newWidth, newHeight, null, IntPtr.Zero);
              using (MemoryStream stream = new MemoryStream())
              {
                  newImage.Save(stream, ImageFormat.Png);
                  stream.Seek(0, SeekOrigin.Begin);
                  ret = System.Drawing.Image.FromStream(stream);
                  image.Dispose();
              }
          }
          else
          {
              ret = image;
          }
          return ret;
       }

       public SignLibraryItemWindows(byte[] image, 
                                     string mutcdCode, 
                                     string description,
                                     SignType signType, 
                                     FunctionalClass functionClass, 
                                     BackgroundColor backColor, 
                                     LegendColor legColor, 
                                     LegendColor auxColor1, 
                                     LegendColor auxColor2, 
                                     bool boldSymbol,
                                     SheetShape sheetShape)
          :base( image, 
                 mutcdCode, 
                 description,
                 signType , 
                 functionClass, 
                 backColor, 
                 legColor, 
                 auxColor1, 
                 auxColor2, 
                 boldSymbol,
                 sheetShape)
      {
         try
         {
            if (image != null)
            {
               // Decoding failures fall through to the catch and use the empty-sign image, so
               // construction does not fail on bad bytes.
               using (MemoryStream ms = new MemoryStream(image))
               {
                  _CurrentDisplayImage = System.Drawing.Image.FromStream(ms);
               }
            }
            else
               _CurrentDisplayImage = Properties.Resources.EmptySignImage;
         }
         catch (Exception)
         {
            _CurrentDisplayImage = Properties.Resources.EmptySignImage;
         }

      }
      public Image DisplayImage
      {
         get
         {
            return _CurrentDisplayImage;
         }
         set
         {
            // The old image is disposed only when a different instance is assigned, so assigning
            // the same image again keeps it alive.
            if ( _CurrentDisplayImage != value )
            {
               if ( _CurrentDisplayImage != null )
               {
                  _CurrentDisplayImage.Dispose();
               }
               _CurrentDisplayImage = value;
               OnPropertyChanged("Image");
            }
         }
      }
   }
}
