/*
 * Bindable model holding a cooling mode and a second mode value, ModeText. Each setter stores its
 * value and raises PropertyChanged with its own property name, so views bound to either one
 * update.
 */
using System.ComponentModel;

namespace GarvoTia.Model
{
    internal class ALLCoolingMode : INotifyPropertyChanged
    {

        /// <summary>
        /// None is the first member and so has the underlying value 0.
        /// </summary>
        public enum EnumCoolingMode
        {
            None,
            BestExperience,
            Performance,
            FullSpeed,
            Quite,
        }

        /// <summary>
        /// The model starts in BestExperience, while modeText starts at the enum default, None.
        /// </summary>
        EnumCoolingMode mode = EnumCoolingMode.BestExperience;
        public EnumCoolingMode Mode
        {
            get
            { return mode; }
            // Change notification is raised on every set, even when the new value equals the old
            // one.
            set { mode = value;
                RaisePropertyChanged("Mode");
            }
        }

        private EnumCoolingMode modeText;
        public EnumCoolingMode ModeText
        {
            get { return modeText; }
            set { modeText = value;
                RaisePropertyChanged("ModeText");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Skips raising the event when no handler is subscribed.
        /// </summary>
        private void RaisePropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
