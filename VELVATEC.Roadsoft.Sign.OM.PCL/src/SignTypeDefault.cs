/*
 * Loads, saves and deletes sign defaults at the sign-type level of the defaults hierarchy, passing
 * no MUTCD code to the SignDefault base operations.
 */
using DALRINOR.Entity.View.Core;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
   public class SignTypeDefault : SignDefault
   {
      private SignType _SignType;

      public SignType SignType
      {
         get { return _SignType; }
         set
         {
            if (_SignType != value)
            {
               _SignType = value;
               OnPropertyChanged("SignType");
            }
         }
      }

      /// <summary>
      /// Sets the field directly, so no PropertyChanged is raised, before the base load runs.
      /// </summary>
      public void Load(SignType signType)
      {
         _SignType = signType;
         Load(_SignType, null);
      }

      public void Save()
      {
         Save(SignDefaultHierarchy.Type, _SignType, (MUTCD)null, false);
      }

      public void Delete()
      {
         Delete(SignDefaultHierarchy.Type, _SignType, (MUTCD)null);
      }
   }
}
