using System;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Road.OM
{
    /// <summary>
    /// The four shoulders of a segment: the inner (1) and outer (2) shoulder on the left and on the right side.
    /// An edit on any of them raises PropertyChanged with that shoulder's name.
    /// </summary>
    public class Shoulders : INotifyPropertyChanged
    {
        public Shoulders(byte typeLeft1, decimal widthLeft1, byte typeLeft2, decimal widthLeft2,
                         byte typeRight1, decimal widthRight1, byte typeRight2, decimal widthRight2)
        {
            Left1 = Watch(new Shoulder(typeLeft1, widthLeft1), "Left1");
            Left2 = Watch(new Shoulder(typeLeft2, widthLeft2), "Left2");
            Right1 = Watch(new Shoulder(typeRight1, widthRight1), "Right1");
            Right2 = Watch(new Shoulder(typeRight2, widthRight2), "Right2");
        }

        public Shoulder Left1 { get; }
        public Shoulder Left2 { get; }
        public Shoulder Right1 { get; }
        public Shoulder Right2 { get; }

        private Shoulder Watch(Shoulder shoulder, string name)
        {
            shoulder.PropertyChanged += (sender, e) => OnPropertyChanged(name);
            return shoulder;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            return string.Format("Left 1: {1}{0}Left 2: {2}{0}Right 1: {3}{0}Right 2: {4}", Environment.NewLine, Left1, Left2, Right1, Right2);
        }
    }
}
