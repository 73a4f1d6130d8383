/*
 * Registers WPF attached properties that styles and templates can set and read on any element: a
 * corner radius, several image sources, a visibility, an image size, a caret brush, two strings, a
 * password length and an integer state. Most of them only store a value with a default. Three
 * carry change callbacks that add behaviour. IsClearButton and IsClearAllContent hook a Click
 * handler on a Button or ToggleButton, and that handler walks up the visual tree to the enclosing
 * TextBox to delete its last character or empty it. IsMonitoring subscribes to a PasswordBox's
 * PasswordChanged event so that PasswordLength keeps following the password's length.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace GarvoTia.Commons
{
    public static class AttachProperty
    {
        /// <summary>
        /// Defaults to a CornerRadius of zero on every corner, so a template that binds to it draws
        /// square corners until a value is set.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(AttachProperty), new PropertyMetadata(default(CornerRadius)));

        public static CornerRadius GetCornerRadius(DependencyObject obj)
        {
            return (CornerRadius)obj.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(DependencyObject obj, CornerRadius value)
        {
            obj.SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// The image properties default to null, so a bound Image shows nothing until a source is
        /// set; the hover and background variants are separate values that triggers can swap in.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.RegisterAttached("ImageSource", typeof(ImageSource), typeof(AttachProperty), new PropertyMetadata(null));

        public static ImageSource GetImageSource(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(ImageSourceProperty);
        }

        public static void SetImageSource(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(ImageSourceProperty, value);
        }

        public static readonly DependencyProperty ImageSourceOtherProperty =
            DependencyProperty.RegisterAttached("ImageSourceOther", typeof(ImageSource), typeof(AttachProperty), new PropertyMetadata(null));

        public static ImageSource GetImageSourceOther(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(ImageSourceOtherProperty);
        }

        public static void SetImageSourceOther(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(ImageSourceOtherProperty, value);
        }

        public static readonly DependencyProperty MouseHoverImageSourceProperty =
            DependencyProperty.RegisterAttached("MouseHoverImageSource", typeof(ImageSource), typeof(AttachProperty), new PropertyMetadata(null));

        public static ImageSource GetMouseHoverImageSource(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(MouseHoverImageSourceProperty);
        }

        public static void SetMouseHoverImageSource(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(MouseHoverImageSourceProperty, value);
        }

        public static readonly DependencyProperty BackgroundImageSourceProperty =
            DependencyProperty.RegisterAttached("BackgroundImageSource", typeof(ImageSource), typeof(AttachProperty), new PropertyMetadata(null));

        public static ImageSource GetBackgroundImageSource(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(BackgroundImageSourceProperty);
        }

        public static void SetBackgroundImageSource(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(BackgroundImageSourceProperty, value);
        }

        public static readonly DependencyProperty BackgroundHoverImageSourceProperty =
            DependencyProperty.RegisterAttached("BackgroundHoverImageSource", typeof(ImageSource), typeof(AttachProperty), new PropertyMetadata(null));

        public static ImageSource GetBackgroundHoverImageSource(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(BackgroundHoverImageSourceProperty);
        }

        public static void SetBackgroundHoverImageSource(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(BackgroundHoverImageSourceProperty, value);
        }

        /// <summary>
        /// Defaults to Collapsed rather than Visible, so an element bound to it stays hidden and
        /// takes no layout space until it is set to Visible.
        /// </summary>
        public static readonly DependencyProperty ControlVisibilityProperty =
            DependencyProperty.RegisterAttached("ControlVisibility", typeof(Visibility), typeof(AttachProperty), new PropertyMetadata(Visibility.Collapsed));

        public static Visibility GetControlVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(ControlVisibilityProperty);
        }

        public static void SetControlVisibility(DependencyObject obj, Visibility value)
        {
            obj.SetValue(ControlVisibilityProperty, value);
        }

        /// <summary>
        /// Setting this to true on a Button turns it into a backspace key for the TextBox whose
        /// visual tree contains it; the ClearText callback does the wiring.
        /// </summary>
        public static readonly DependencyProperty IsClearButtonProperty =
            DependencyProperty.RegisterAttached("IsClearButton", typeof(bool), typeof(AttachProperty), new PropertyMetadata(false, ClearText));

        public static bool GetIsClearButton(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsClearButtonProperty);
        }

        public static void SetIsClearButton(DependencyObject obj, bool value)
        {
            obj.SetValue(IsClearButtonProperty, value);
        }

        /// <summary>
        /// Only Button instances are handled, so setting the property on any other element stores
        /// the value and does nothing else.
        /// </summary>
        private static void ClearText(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = d as Button;
            if (button != null && e.OldValue != e.NewValue)
            {
                // The handler is always removed before it may be added again, so it is attached at
                // most once per button; removing a handler that was never attached has no effect,
                // and setting false leaves it detached.
                button.Click -= ClearTextClicked;
                if ((bool)e.NewValue)
                {
                    button.Click += ClearTextClicked;
                }
            }
        }

        /// <summary>
        /// Public, unlike the other handlers, so it can also be attached to a button directly.
        /// </summary>
        public static void ClearTextClicked(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn != null)
            {
                // Starts from the button's visual parent and climbs until it reaches a TextBox, so
                // the button must sit inside a TextBox's visual tree, for example in its control
                // template.
                DependencyObject parent = VisualTreeHelper.GetParent(btn);

                while (!(parent is TextBox))
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }
                var box = parent as TextBox;
                if (box != null)
                {
                    string text = box.Text;
                    // Removes one character from the end, whatever the caret position: "abc"
                    // becomes "ab", and an empty text stays empty.
                    if (text.Length > 0)
                        text = text.Substring(0, text.Length - 1);
                    box.Text = text;
                    // Puts the caret at the end of the shortened text and gives focus back to the
                    // TextBox, so typing can go on after the click.
                    box.SelectionStart = box.Text.Length;
                    box.Focus();
                }
            }
        }

        /// <summary>
        /// Works like IsClearButton, but empties the whole TextBox, and its callback accepts only a
        /// ToggleButton.
        /// </summary>
        public static readonly DependencyProperty IsClearAllContentProperty =
            DependencyProperty.RegisterAttached("IsClearAllContent", typeof(bool), typeof(AttachProperty), new PropertyMetadata(false, ClearAllContentCallback));

        public static bool GetIsClearAllContent(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsClearAllContentProperty);
        }

        public static void SetIsClearAllContent(DependencyObject obj, bool value)
        {
            obj.SetValue(IsClearAllContentProperty, value);
        }

        /// <summary>
        /// A plain Button does not match the ToggleButton cast and gets no handler. Removing before
        /// adding keeps at most one subscription.
        /// </summary>
        private static void ClearAllContentCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var btn = d as ToggleButton;
            if (btn != null && e.OldValue != e.NewValue)
            {
                btn.Click -= ClearAllContentClicked;
                if ((bool)e.NewValue)
                {
                    btn.Click += ClearAllContentClicked;
                }
            }
        }
        /// <summary>
        /// Uses the same upward search for the TextBox as ClearTextClicked, then clears all of its
        /// text and refocuses it.
        /// </summary>
        private static void ClearAllContentClicked(object sender, RoutedEventArgs e)
        {
            var toggleButton = sender as ToggleButton;
            if (toggleButton != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(toggleButton);
                while (!(parent is TextBox))
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }
                var box = parent as TextBox;
                if (box != null)
                {
                    box.Clear();
                    box.Focus();
                }

            }
        }

        public static readonly DependencyProperty IsMemberProperty =
            DependencyProperty.RegisterAttached("IsMember", typeof(bool), typeof(AttachProperty), new PropertyMetadata(false));

        public static bool GetIsMember(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMemberProperty);
        }

        public static void SetIsMember(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMemberProperty, value);
        }

        /// <summary>
        /// ImageWidth defaults to 24 and ImageHeight to 20, both as int rather than double.
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty =
            DependencyProperty.RegisterAttached("ImageWidth", typeof(int), typeof(AttachProperty), new PropertyMetadata(24));

        public static int GetImageWidth(DependencyObject obj)
        {
            return (int)obj.GetValue(ImageWidthProperty);
        }

        public static void SetImageWidth(DependencyObject obj, int value)
        {
            obj.SetValue(ImageWidthProperty, value);
        }

        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.RegisterAttached("ImageHeight", typeof(int), typeof(AttachProperty), new PropertyMetadata(20));

        public static int GetImageHeight(DependencyObject obj)
        {
            return (int)obj.GetValue(ImageHeightProperty);
        }

        public static void SetImageHeight(DependencyObject obj, int value)
        {
            obj.SetValue(ImageHeightProperty, value);
        }

        public static readonly DependencyProperty CaretBrushProperty =
            DependencyProperty.RegisterAttached("CaretBrush", typeof(SolidColorBrush), typeof(AttachProperty), new PropertyMetadata(null));

        public static SolidColorBrush GetCaretBrush(DependencyObject obj)
        {
            return (SolidColorBrush)obj.GetValue(CaretBrushProperty);
        }

        public static void SetCaretBrush(DependencyObject obj, SolidColorBrush value)
        {
            obj.SetValue(CaretBrushProperty, value);
        }

        /// <summary>
        /// Watermark and ContentSecond default to an empty string instead of null, so string
        /// bindings and triggers see "" when nothing is set.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.RegisterAttached("Watermark", typeof(string), typeof(AttachProperty), new FrameworkPropertyMetadata(""));

        public static string GetWatermark(DependencyObject d)
        {
            return (string)d.GetValue(WatermarkProperty);
        }
        public static void SetWatermark(DependencyObject obj, string value)
        {
            obj.SetValue(WatermarkProperty, value);
        }

        public static readonly DependencyProperty ContentSecondProperty =
            DependencyProperty.RegisterAttached("ContentSecond", typeof(string), typeof(AttachProperty), new FrameworkPropertyMetadata(""));

        public static string GetContentSecond(DependencyObject d)
        {
            return (string)d.GetValue(ContentSecondProperty);
        }
        public static void SetContentSecond(DependencyObject obj, string value)
        {
            obj.SetValue(ContentSecondProperty, value);
        }

        /// <summary>
        /// Setting this to true on a PasswordBox keeps PasswordLength up to date; on any other
        /// element it has no effect.
        /// </summary>
        public static readonly DependencyProperty IsMonitoringProperty =
            DependencyProperty.RegisterAttached("IsMonitoring", typeof(bool), typeof(AttachProperty), new UIPropertyMetadata(false, OnIsMonitoringChanged));

        public static bool GetIsMonitoring(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMonitoringProperty);
        }

        public static void SetIsMonitoring(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMonitoringProperty, value);
        }

        /// <summary>
        /// PasswordBox.Password is not a dependency property and cannot be bound or used in
        /// triggers, so its length is mirrored here. It stays 0 until the first PasswordChanged
        /// after monitoring starts.
        /// </summary>
        public static readonly DependencyProperty PasswordLengthProperty =
            DependencyProperty.RegisterAttached("PasswordLength", typeof(int), typeof(AttachProperty), new UIPropertyMetadata(0));

        public static int GetPasswordLength(DependencyObject obj)
        {
            return (int)obj.GetValue(PasswordLengthProperty);
        }

        public static void SetPasswordLength(DependencyObject obj, int value)
        {
            obj.SetValue(PasswordLengthProperty, value);
        }

        /// <summary>
        /// True subscribes and false unsubscribes. WPF calls this only when the value really
        /// changes, so setting true twice in a row does not subscribe twice.
        /// </summary>
        private static void OnIsMonitoringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var passwordBox = d as PasswordBox;
            if (passwordBox == null)
            {
                return;
            }
            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
            else
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }
        }

        /// <summary>
        /// Writes the current length back through SetPasswordLength on the same box. A style can
        /// then react to a value such as 0, for example to show a watermark while the box is empty.
        /// </summary>
        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            if (passwordBox == null)
            {
                return;
            }
            SetPasswordLength(passwordBox, passwordBox.Password.Length);
        }

        /// <summary>
        /// Defaults to -1, a value outside the usual non-negative range, so an element that has not
        /// been given a state can be told apart.
        /// </summary>
        public static readonly DependencyProperty TvWallRegionStateProperty =
            DependencyProperty.RegisterAttached("TvWallRegionState", typeof(int), typeof(AttachProperty), new PropertyMetadata(-1));

        public static int GetTvWallRegionState(DependencyObject obj)
        {
            return (int)obj.GetValue(TvWallRegionStateProperty);
        }

        public static void SetTvWallRegionState(DependencyObject obj, int value)
        {
            obj.SetValue(TvWallRegionStateProperty, value);
        }
    }
}
