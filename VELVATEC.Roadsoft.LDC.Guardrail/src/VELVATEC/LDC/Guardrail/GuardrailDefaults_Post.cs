/*
 * Holds one editable set of guardrail post defaults (type, size, description and quantity) tied to
 * one of three default slots on an LDCSettings object. The constructor loads a slot at once, and
 * Save writes the current values back to a slot chosen by index. The property setters raise
 * PropertyChanged only when a value really changes. Load and Save both replace nulls, so a missing
 * type becomes the lookup entry with ID 0 and missing text becomes an empty string.
 */
using System;
using DALRINOR.Common.DB.PCL;
using System.ComponentModel;
using System.Linq;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Guardrail.OM;

namespace VELVATEC.LDC.Guardrail
{
    /// <summary>
    /// Object to hold guardrail defaults
    /// </summary>

    public class GuardrailDefaults_Post : INotifyPropertyChanged
    {
        #region Constructors
        public GuardrailDefaults_Post(LDCSettings settings, int index)
        {
            // A freshly created struct holds null for the type, size and description and 0 for the
            // quantity. The null checks in Load rely on this starting state.
            _GuardrailPostData = new GuardrailPostData();
            _settings = settings;
            // This call must come after _settings is assigned, because Load reads every value from
            // it.
            Load(index); //since we just made these nulls now, we will load it up regardless
        }
        #endregion

        #region Fields
        GuardrailPostData _GuardrailPostData;
        LDCSettings _settings;
        /// <summary>
        /// This is a value type kept in a field, so the accessors and Load/Save change the field's
        /// members in place rather than a copy.
        /// </summary>
        internal struct GuardrailPostData
        {
            internal PostLookupValue PostType;
            internal string PostSize;
            internal string PostDescription;
            internal short PostQuantity;
        }
        #endregion



        #region Accessors
        public PostLookupValue PostType 
        {
            set
            {
                // Assigning the value already held raises no event, so bound listeners are not
                // told about a change that did not happen.
                if (_GuardrailPostData.PostType != value)
                {
                    _GuardrailPostData.PostType = value;

                    OnPropertyChanged("PostType");
                }
            } 
            get { return _GuardrailPostData.PostType; } 
        }
        public string PostSize
        {
            set
            {
                if (value != _GuardrailPostData.PostSize)
                {
                    _GuardrailPostData.PostSize = value;

                    OnPropertyChanged("PostSize");
                }
            }
            get { return _GuardrailPostData.PostSize; }
        }
        public string PostDescription
        {
            set
            {
                if (value != _GuardrailPostData.PostDescription)
                {
                    _GuardrailPostData.PostDescription = value;

                    OnPropertyChanged("PostDescription");
                }
            }
            get { return _GuardrailPostData.PostDescription; }
        }
        public short PostQuantity
        {
            set
            {
                if (value != _GuardrailPostData.PostQuantity)
                {
                    _GuardrailPostData.PostQuantity = value;

                    OnPropertyChanged("PostQuantity");
                }
            }
            get { return _GuardrailPostData.PostQuantity; }
        }
        #endregion




        #region XML Methods

        /// <summary>
        /// Loads selected Guardrail Posts from the settings for the selected index and ensures valid values
        /// </summary>
        public void Load(int index)
        {
            // Index 0 reads GuardrailPostDefault, 1 reads GuardrailPostDefault1 and 2 reads
            // GuardrailPostDefault2. Any other index matches no case and leaves the current values
            // untouched. Straight after construction, an index of 5 would therefore leave nulls
            // and 0, which the checks below turn into type ID 0, "", "" and 0. Values are written
            // to the struct directly, so Load raises no PropertyChanged events.
            switch (index)
            {

                case 0:
                    // The settings keep only the numeric post type ID, and GetByID turns it back
                    // into a lookup entry. If it yields null, the fallback below supplies the
                    // entry for ID 0.
                    _GuardrailPostData.PostType = Lookups.PostLookup.GetByID(_settings.GuardrailPostDefault.PostType);
                    _GuardrailPostData.PostSize = _settings.GuardrailPostDefault.PostSize; 
                    _GuardrailPostData.PostDescription = _settings.GuardrailPostDefault.PostDescription;
                    _GuardrailPostData.PostQuantity = _settings.GuardrailPostDefault.PostQuantity;
                    break;
                case 1:
                    _GuardrailPostData.PostType = Lookups.PostLookup.GetByID(_settings.GuardrailPostDefault1.PostType);
                    _GuardrailPostData.PostSize = _settings.GuardrailPostDefault1.PostSize;
                    _GuardrailPostData.PostDescription = _settings.GuardrailPostDefault1.PostDescription;
                    _GuardrailPostData.PostQuantity = _settings.GuardrailPostDefault1.PostQuantity;
                    break;
                case 2:
                    _GuardrailPostData.PostType = Lookups.PostLookup.GetByID(_settings.GuardrailPostDefault2.PostType);
                    _GuardrailPostData.PostSize = _settings.GuardrailPostDefault2.PostSize;
                    _GuardrailPostData.PostDescription = _settings.GuardrailPostDefault2.PostDescription;
                    _GuardrailPostData.PostQuantity = _settings.GuardrailPostDefault2.PostQuantity;
                    break;

            }
            
            //ensure valid values below

            if (_GuardrailPostData.PostType == null)
            {
                _GuardrailPostData.PostType = Lookups.PostLookup.GetByID(0);
            }

            if (_GuardrailPostData.PostSize == null)
            {
                _GuardrailPostData.PostSize = "";
            }

            if (_GuardrailPostData.PostDescription == null)
            {
                _GuardrailPostData.PostDescription = "";
            }

            // Negative quantities are clamped, so a stored -3 loads as 0. Save does not repeat
            // this clamp.
            if (_GuardrailPostData.PostQuantity < 0)
            {
                _GuardrailPostData.PostQuantity = 0;
            }


        }

        /// <summary>
        /// Saves guardrail data to selected location on the settings object
        /// </summary>
        /// <param name="i">index for which file to save to</param>
        public void Save(int i)
        {
            //ensure valid values below, should never trigger

            if (_GuardrailPostData.PostType == null)
            {
                _GuardrailPostData.PostType = Lookups.PostLookup.GetByID(0);
            }

            if (_GuardrailPostData.PostSize == null)
            {
                _GuardrailPostData.PostSize = "";
            }

            if (_GuardrailPostData.PostDescription == null)
            {
                _GuardrailPostData.PostDescription = "";
            }


            // Even when the index matches no case, the null replacement above has already changed
            // the in-memory values. Only the write to settings is skipped, for any index other
            // than 0, 1 or 2.
            switch (i)
            {
                case 0:
                    // Only the lookup's ID is stored, and Load resolves it again through GetByID.
                    // The null check above guarantees that PostType is set before .ID is read.
                    _settings.GuardrailPostDefault.PostType = _GuardrailPostData.PostType.ID;
                    _settings.GuardrailPostDefault.PostSize = _GuardrailPostData.PostSize;
                    _settings.GuardrailPostDefault.PostDescription = _GuardrailPostData.PostDescription;
                    _settings.GuardrailPostDefault.PostQuantity = _GuardrailPostData.PostQuantity;
                    break;
                case 1:
                    _settings.GuardrailPostDefault1.PostType = _GuardrailPostData.PostType.ID;
                    _settings.GuardrailPostDefault1.PostSize = _GuardrailPostData.PostSize;
                    _settings.GuardrailPostDefault1.PostDescription = _GuardrailPostData.PostDescription;
                    _settings.GuardrailPostDefault1.PostQuantity = _GuardrailPostData.PostQuantity;
                    break;
                case 2:
                    _settings.GuardrailPostDefault2.PostType = _GuardrailPostData.PostType.ID;
                    _settings.GuardrailPostDefault2.PostSize = _GuardrailPostData.PostSize;
                    _settings.GuardrailPostDefault2.PostDescription = _GuardrailPostData.PostDescription;
                    _settings.GuardrailPostDefault2.PostQuantity = _GuardrailPostData.PostQuantity;
                    break;
            }

        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The field target puts NonSerialized on the event's backing delegate field, so
        /// subscribers are left out when the object is serialized.
        /// </summary>
        [field:NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so the null check and the call use the same
            // invocation list even if a handler is removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
