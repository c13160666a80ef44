using System.ComponentModel;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Guardrail.OM;

namespace VELVATEC.LDC.Guardrail
{
    /// <summary>
    /// One of the three default beam sets kept in the settings (GuardrailBeamDefault, ...1, ...2), offered when
    /// beams are added to a guardrail.
    /// </summary>
    public class GuardrailDefaults_Beam : INotifyPropertyChanged
    {
        private readonly LDCSettings _Settings;
        private BeamLookupValue _BeamType;
        private string _BeamSize;
        private string _BeamDescription;
        private short _BeamQuantity;

        public GuardrailDefaults_Beam(LDCSettings settings, int index)
        {
            _Settings = settings;
            Load(index);
        }

        public BeamLookupValue BeamType { get => _BeamType; set => Set(ref _BeamType, value, "BeamType"); }

        public string BeamSize { get => _BeamSize; set => Set(ref _BeamSize, value, "BeamSize"); }

        public string BeamDescription { get => _BeamDescription; set => Set(ref _BeamDescription, value, "BeamDescription"); }

        public short BeamQuantity { get => _BeamQuantity; set => Set(ref _BeamQuantity, value, "BeamQuantity"); }

        /// <summary>
        /// The settings group of set 0, 1 or 2; null for any other index.
        /// </summary>
        private GuardrailBeamDefaultSettings Group(int index)
        {
            switch (index)
            {
                case 0: return _Settings.GuardrailBeamDefault;
                case 1: return _Settings.GuardrailBeamDefault1;
                case 2: return _Settings.GuardrailBeamDefault2;
                default: return null;
            }
        }

        /// <summary>
        /// Loads the set without raising PropertyChanged; missing values become type 0, empty text and quantity 0.
        /// </summary>
        private void Load(int index)
        {
            GuardrailBeamDefaultSettings group = Group(index);
            if (group != null)
            {
                _BeamType = Lookups.BeamLookup.GetByID(group.BeamType);
                _BeamSize = group.BeamSize;
                _BeamDescription = group.BeamDescription;
                _BeamQuantity = group.BeamQuantity;
            }
            _BeamType = _BeamType ?? Lookups.BeamLookup.GetByID(0);
            _BeamSize = _BeamSize ?? "";
            _BeamDescription = _BeamDescription ?? "";
            if (_BeamQuantity < 0)
                _BeamQuantity = 0;
        }

        /// <summary>
        /// Writes the values to set i of the settings; any other index writes nothing.
        /// </summary>
        public void Save(int i)
        {
            _BeamType = _BeamType ?? Lookups.BeamLookup.GetByID(0);
            _BeamSize = _BeamSize ?? "";
            _BeamDescription = _BeamDescription ?? "";

            GuardrailBeamDefaultSettings group = Group(i);
            if (group == null)
                return;
            group.BeamType = _BeamType.ID;
            group.BeamSize = _BeamSize;
            group.BeamDescription = _BeamDescription;
            group.BeamQuantity = _BeamQuantity;
        }

        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void Set<T>(ref T field, T value, string propertyName)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
