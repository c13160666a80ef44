/*
 * Event data that names a shape either by its UID or by the TatukGIS shape object; each
 * constructor sets one and leaves the other at its default.
 */
using System;

namespace VELVATEC.Tatuk
{
   public class CustomSelectionInfoActionRequestedEventArgs : EventArgs
   {
      public int ShapeUID { get; set; }

      public TatukGIS.NDK.TGIS_Shape Shape { get; set; }

      public CustomSelectionInfoActionRequestedEventArgs( int shapeUID )
      {
         this.ShapeUID = shapeUID;
      }


      public CustomSelectionInfoActionRequestedEventArgs( TatukGIS.NDK.TGIS_Shape shape )
      {
         this.Shape = shape;
      }
   }
}
