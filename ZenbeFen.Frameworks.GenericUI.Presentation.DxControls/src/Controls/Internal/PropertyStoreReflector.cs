using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal
{
    /// <summary>
    /// The property store of a control: values by integer key, kept beside the control (Mono's
    /// Control has no property store of its own) for as long as the control lives.
    /// </summary>
    public class PropertyStoreReflector
    {
        private static readonly ConditionalWeakTable<Control, Dictionary<int, object>> _Stores =
            new ConditionalWeakTable<Control, Dictionary<int, object>>();
        private static int _LastKey;
        private readonly Dictionary<int, object> _Values;

        public PropertyStoreReflector(Control control)
        {
            _Values = _Stores.GetOrCreateValue(control);
        }

        /// <summary>A new key, unique in the process.</summary>
        public static int CreateKey()
        {
            lock (_Stores)
            {
                return ++_LastKey;
            }
        }

        public object GetObject(int key)
        {
            object value;
            return _Values.TryGetValue(key, out value) ? value : null;
        }

        public void SetObject(int key, object value)
        {
            if (value == null)
            {
                _Values.Remove(key);
            }
            else
            {
                _Values[key] = value;
            }
        }

        public bool ContainsObject(int key)
        {
            return _Values.ContainsKey(key);
        }
    }
}
