using System.ComponentModel;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Guardrail.OM;

namespace VELVATEC.LDC.Guardrail
{
    /// <summary>
    /// One of the three default block sets kept in the settings (GuardrailBlockDefault, ...1, ...2), offered when
    /// blocks are added to a guardrail.
    /// </summary>
    public class GuardrailDefaults_Block : INotifyPropertyChanged
    {
        private readonly LDCSettings _Settings;
        private BlockLookupValue _BlockType;
        private string _BlockSize;
        private string _BlockDescription;
        private short _BlockQuantity;

        public GuardrailDefaults_Block(LDCSettings settings, int index)
        {
            _Settings = settings;
            Load(index);
        }

        public BlockLookupValue BlockType { get => _BlockType; set => Set(ref _BlockType, value, "BlockType"); }

        public string BlockSize { get => _BlockSize; set => Set(ref _BlockSize, value, "BlockSize"); }

        public string BlockDescription { get => _BlockDescription; set => Set(ref _BlockDescription, value, "BlockDescription"); }

        public short BlockQuantity { get => _BlockQuantity; set => Set(ref _BlockQuantity, value, "BlockQuantity"); }

        /// <summary>
        /// The settings group of set 0, 1 or 2; null for any other index.
        /// </summary>
        private GuardrailBlockDefaultSettings Group(int index)
        {
            switch (index)
            {
                case 0: return _Settings.GuardrailBlockDefault;
                case 1: return _Settings.GuardrailBlockDefault1;
                case 2: return _Settings.GuardrailBlockDefault2;
                default: return null;
            }
        }

        /// <summary>
        /// Loads the set without raising PropertyChanged; missing values become type 0, empty text and quantity 0.
        /// </summary>
        private void Load(int index)
        {
            GuardrailBlockDefaultSettings group = Group(index);
            if (group != null)
            {
                _BlockType = Lookups.BlockLookup.GetByID(group.BlockType);
                _BlockSize = group.BlockSize;
                _BlockDescription = group.BlockDescription;
                _BlockQuantity = group.BlockQuantity;
            }
            _BlockType = _BlockType ?? Lookups.BlockLookup.GetByID(0);
            _BlockSize = _BlockSize ?? "";
            _BlockDescription = _BlockDescription ?? "";
            if (_BlockQuantity < 0)
                _BlockQuantity = 0;
        }

        /// <summary>
        /// Writes the values to set i of the settings; any other index writes nothing.
        /// </summary>
        public void Save(int i)
        {
            _BlockType = _BlockType ?? Lookups.BlockLookup.GetByID(0);
            _BlockSize = _BlockSize ?? "";
            _BlockDescription = _BlockDescription ?? "";

            GuardrailBlockDefaultSettings group = Group(i);
            if (group == null)
                return;
            group.BlockType = _BlockType.ID;
            group.BlockSize = _BlockSize;
            group.BlockDescription = _BlockDescription;
            group.BlockQuantity = _BlockQuantity;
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
