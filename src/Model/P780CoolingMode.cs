/*
 * Bindable model for the P780 cooling view model, with its own mode enum. Mode and ModeText each
 * raise PropertyChanged under their own name whenever they are set.
 */
using System.ComponentModel;

namespace GarvoTia.Model.P780CoolingMode
{
    /// <summary>
    /// Declared at namespace level and has no Quite member, unlike the enum nested in
    /// ALLCoolingMode.
    /// </summary>
    public enum EnumCoolingMode
    {
        None,
        BestExperience,
        Performance,
        FullSpeed,
    }

    internal class P780CoolingMode : INotifyPropertyChanged
    {

        /// <summary>
        /// Mode starts as BestExperience and ModeText as None, the enum's zero value.
        /// </summary>
        EnumCoolingMode mode = EnumCoolingMode.BestExperience;
        public EnumCoolingMode Mode
        {
            get
            { return mode; }
            set { mode = value;
                RaisePropertyChanged("Mode");
            }
        }

        private EnumCoolingMode modeText;
        public EnumCoolingMode ModeText
        {
            get { return modeText; }
            // Raises the notification on every set, including a set to the value it already holds.
            set { modeText = value;
                RaisePropertyChanged("ModeText");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
