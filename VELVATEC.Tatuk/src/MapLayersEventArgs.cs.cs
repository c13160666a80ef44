/*
 * Event data carrying map layers, copied into a private list at construction so later changes to
 * the source sequence do not show.
 */
using System;
using System.Collections.Generic;

namespace VELVATEC.Tatuk
{
   public class MapLayersEventArgs : EventArgs
   {
      private List<MapLayer> _Layers;

      public MapLayersEventArgs(IEnumerable<MapLayer> layers)
      {
         _Layers = new List<MapLayer>(layers);
      }

      public IEnumerable<MapLayer> Layers
      {
         get
         {
            return ( _Layers );
         }
      }
   }
}
