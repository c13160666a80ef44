/*
 * Exception for map layer failures that can carry the MapLayer involved. Every constructor funnels
 * into the three-argument one, so MapLayer is null unless a layer is passed in.
 */
using System;

namespace VELVATEC.Tatuk
{
   public class MapLayerException : VELVATECTatukException
   {
      #region Constructors (static & instance)

      public MapLayerException()
         : this( _DefaultMessage, null, null )
      {
      }

      public MapLayerException( string message )
         : this( message, null, null )
      {
      }

      public MapLayerException( string message, Exception innerException )
         : this( message, null, innerException )
      {
      }

      public MapLayerException( string message, MapLayer mapLayer )
         : this( message, mapLayer, null )
      {
      }

      public MapLayerException( string message, MapLayer mapLayer, Exception innerException )
         : base( message, innerException )
      {
         _MapLayer = mapLayer;
      }

      #endregion

      #region Properties/Members

      /// <summary>
      /// Null when the exception was created without a layer.
      /// </summary>
      public MapLayer MapLayer
      {
         get
         {
            return ( _MapLayer );
         }
      }

      #endregion

      #region Privates

      /// <summary>
      /// Message used by the parameterless constructor.
      /// </summary>
      private static string _DefaultMessage = "An unspecified VELVATEC.Tatuk.MapLayer exception has occured";

      private readonly MapLayer _MapLayer;

      #endregion
   }
}
