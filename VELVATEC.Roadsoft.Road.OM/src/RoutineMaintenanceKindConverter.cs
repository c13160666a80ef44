using System;
using System.Globalization;
using System.Linq;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Road.OM
{
   /// <summary>
   /// Converts a value to a RoutineMaintenanceKind and back.
   /// </summary>
   public class RoutineMaintenanceKindConverter : TypeConverter
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public RoutineMaintenanceKindConverter()
      {
         // Loads the kinds now so that ConvertFrom can match names before any list is requested.
         this.Refresh();
      }

      /// <summary>
      /// Returns whether this object supports a standard set of values that can be
      /// picked from a list, using the specified context.
      /// </summary>
      /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
      /// <returns>
      /// true if this object supports a standard set of values that can be picked from a list; 
      ///otherwise, false.
      /// </returns>
      public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
      {
         // Together with the exclusive flag below, an editor offers a fixed pick list of kinds.
         return true;
      }

      /// <summary>
      /// Returns whether the collection of standard values returned from 
      /// GetStandardValues is an exclusive list.
      /// </summary>
      /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
      /// <returns>Always returns true</returns>
      public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
      {
         // Only listed kinds may be chosen. Free text is not accepted as a new kind.
         return true;
      }

      /// <summary>
      /// Returns a collection of standard values for the data type this type converter is 
      /// designed for when provided with a format context.
      /// </summary>
      /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
      /// <returns>A TypeConverter.StandardValuesCollection that holds a standard set of 
      /// valid values, or null if the data type does not support a standard set of values.</returns>
      public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
      {
         // Reloads on every request, so kinds changed in the database show up the next time the
         // list opens.
         this.Refresh();
         return _kinds;
      }

      /// <summary>
      /// Returns whether this converter can convert the object to the specified type.
      /// </summary>
      /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
      /// <param name="destinationType">A Type that represents the type you want to 
      /// convert to.</param>
      /// <returns>
      /// true if this converter can perform the conversion; otherwise, false.
      /// </returns>
      public override bool CanConvertTo(ITypeDescriptorContext context,
                                         Type destinationType)
      {
         if (destinationType == typeof(RoutineMaintenance.KindInformation))
         {
            return true;
         }

         return base.CanConvertTo(context, destinationType);
      }

      /// <summary>
      /// Returns whether this converter can convert an object of the given type to the 
      /// type of this converter.
      /// </summary>
      /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
      /// <param name="sourceType">The Type you want to convert from.</param>
      /// <returns>
      /// true if this converter can perform the conversion; otherwise, false.
      /// </returns>
      public override bool CanConvertFrom(ITypeDescriptorContext context,
                                          Type sourceType)
      {
         if (sourceType == typeof(string))
         {
            return true;
         }

         return base.CanConvertFrom(context, sourceType);
      }

      /// <summary>
      /// Converts the given value object to the specified type, using the specified 
      /// context and culture information.
      /// </summary>
      /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
      /// <param name="culture">
      /// A CultureInfo. If null is passed, 
      /// the current culture is assumed.
      /// </param>
      /// <param name="value">The Object to convert.</param>
      /// <param name="destinationType">The Type to convert the value parameter to.</param>
      /// <returns>An Object that represents the converted value.</returns>
      public override object ConvertTo(ITypeDescriptorContext context,
                                       CultureInfo culture,
                                       object value,
                                       Type destinationType)
      {
         if (destinationType == typeof(string) &&
            value is RoutineMaintenance.KindInformation)
         {
            // The Name is the display text. ConvertFrom matches on it, so each name must be unique
            // to round-trip.
            return ((RoutineMaintenance.KindInformation)value).Name;
         }

         return base.ConvertTo(context, culture, value, destinationType);
      }

      /// <summary>
      /// Converts the given object to the type of this converter, using the specified 
      /// context and culture information.
      /// </summary>
      /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
      /// <param name="culture">
      /// The CultureInfo to use as the current culture.
      /// </param>
      /// <param name="value">The Object to convert.</param>
      /// <returns>An Object that represents the converted value.</returns>
      public override object ConvertFrom(ITypeDescriptorContext context,
                                      CultureInfo culture,
                                      object value)
      {
         if (value is string)
         {
            try
            {
               RoutineMaintenance.KindInformation selectedKind;

               selectedKind = null;

               foreach (RoutineMaintenance.KindInformation kind in _kinds)
               {
                  // The match is exact and case-sensitive. The first kind with that name wins, and
                  // no match returns null rather than throwing.
                  if (kind.Name.Equals((string)value))
                  {
                     selectedKind = kind;

                     break;
                  }
               }

               return selectedKind;

            }
            catch
            {
               // Any failure while searching, such as a kind with a null Name, comes out as an
               // ArgumentException that quotes the text.
               throw new System.ArgumentException("Error selecting Routine Maintenance " +
                  "Kind using '" + (string)value + "'");
            }

         }
         return base.ConvertFrom(context, culture, value);

      }

      /// <summary>
      /// Reloads the RoutineMaintenanceKinds collection from the database.
      /// </summary>
      private void Refresh()
      {
         // Replaces the whole list with a fresh snapshot. ConvertFrom searches whichever snapshot
         // was loaded last.
         _kinds = new StandardValuesCollection(RoutineMaintenance.KindInformation.
             GetAllKinds().ToList());
      }

      private StandardValuesCollection _kinds;

   }
}
