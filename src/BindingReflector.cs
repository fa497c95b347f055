/*
 * Mirrors one bound value into another: whenever Source changes, its value is copied into Target,
 * so a binding on Source can drive a binding on Target through this element.
 */
using System.Windows;
using System.Windows.Data;

namespace dcch30_gost5_5_2007
{
    class BindingReflector : FrameworkElement
    {
        public static DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(object), typeof(BindingReflector), new FrameworkPropertyMetadata { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, PropertyChangedCallback = OnSourceChanged });
        public object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Target has no change callback, so nothing flows back to Source; a binding on Target
        /// needs Mode=TwoWay to pass copied values on, because the metadata leaves
        /// BindsTwoWayByDefault unset.
        /// </summary>
        public static DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(object), typeof(BindingReflector), new FrameworkPropertyMetadata { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        public object Target
        {
            get { return GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var br = (BindingReflector) d;
            // The != here compares object references, so equal boxed values held in separate boxes
            // are still copied.
            if (br.Source != br.Target) br.Target = br.Source;
        }
    }
}
