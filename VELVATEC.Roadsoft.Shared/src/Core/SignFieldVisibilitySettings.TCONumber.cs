using System.Runtime.Serialization;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public partial class SignFieldVisibilitySettings
    {
        /// <summary>Saved data from before the field existed loads as null, which shows the field.</summary>
        [DataMember]
        private bool? _TCONumber = true;

        public bool TCONumber
        {
            get { return _TCONumber ?? true; }
            set
            {
                if (TCONumber != value)
                {
                    _TCONumber = value;
                    OnPropertyChanged("TCONumber");
                }
            }
        }
    }
}
