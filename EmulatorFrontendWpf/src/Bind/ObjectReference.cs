/*
 * Wraps an arbitrary object in a dependency property on a Freezable, so that a value can be held
 * in markup and bound to by other bindings.
 */
using System.Windows;

namespace EmulatorFrontendWpf.Bind
{
    /// <summary>
    /// http://stackoverflow.com/questions/1903799/wpf-hierarchicaldatatemplate-with-combobox-what-is-selected
    /// </summary>
    public class ObjectReference : Freezable
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
                typeof(object), typeof(ObjectReference), new PropertyMetadata(null));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Freezable requires this override so that the framework can create new instances of the
        /// type when it clones one.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ObjectReference();
        }
    }
}
