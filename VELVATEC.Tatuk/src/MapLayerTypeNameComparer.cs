#region Usings

using System;
using System.Collections.Generic;

#endregion

namespace VELVATEC.Tatuk
{
   [Serializable]
   public class MapLayerTypeNameComparer<T> : MapLayerTypeComparer<T>, IComparer<T> where T : MapLayer
   {
      #region Overriden IComparer<T> methods

      /// <summary>
      ///    Compares two MapLayers, inserting Vector before Bitmap.
      ///    If they are both the same type (Vector/Bitmap), then
      ///    they are compared by name.
      /// </summary>
      /// <param name="x"></param>
      /// <param name="y"></param>
      /// <returns></returns>
      public override int Compare ( T x, T y )
      {
         if ( x == null )
         {
            throw new ArgumentNullException( "x" );
         }

         if ( y == null )
         {
            throw new ArgumentNullException( "y" );
         }

         int rslt = base.Compare( x, y );

         if ( rslt == 0 )
         {
            // A null DisplayName on x throws here.
            rslt = x.DisplayName.CompareTo( y.DisplayName );
         }

         return ( rslt );
      }

      #endregion
   }
}
