/*
 * Resolves, once when the class is first used, the reflection handles for internal Control members
 * that the layout code reads and writes. Each lookup tries Mono's member name first and then the
 * .NET Framework's; a lookup that finds nothing leaves its field null. GetState and SetState
 * choose per flag between a dedicated Mono field, the framework's GetState and SetState methods,
 * and bits kept beside the control in a weak table. The remaining helpers invoke their member
 * directly and expect it to have been found.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal
{
    /// <summary>
    /// Reaches the non-public state of System.Windows.Forms.Control that the layout shares with the
    /// control: the layout suspend counter, the state bits visible, layout deferred and size locked,
    /// the protected members SetBoundsCore, UpdateBounds, GetStyle and CreateParams, and the key of
    /// the TextChanged handlers. Mono's field names are used where Mono has the member
    /// (layout_suspended, layout_pending, is_visible, TextChangedEvent), the .NET ones otherwise;
    /// a state bit neither has is kept beside the control.
    /// </summary>
    public static class ControlReflector
    {
        /// <summary>
        /// Covers public and non-public members, so protected and internal ones are found too.
        /// </summary>
        private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        private const int STATE_VISIBLE = 2;
        private const int STATE_LAYOUTDEFERRED = 512;

        /// <summary>
        /// Mono's counter is tried first, then .NET's. If neither exists the field stays null, and
        /// the suspend-count accessors then throw.
        /// </summary>
        private static readonly FieldInfo _LayoutSuspended = Field("layout_suspended") ?? Field("layoutSuspendCount");
        private static readonly FieldInfo _LayoutPending = Field("layout_pending");
        private static readonly FieldInfo _IsVisible = Field("is_visible");
        /// <summary>
        /// Looked up by exact parameter list. The handle is null where the runtime has no such
        /// method, which sends GetState and SetState to the fallbacks below.
        /// </summary>
        private static readonly MethodInfo _GetState = typeof(Control).GetMethod("GetState", Instance, null, new[] { typeof(int) }, null);
        private static readonly MethodInfo _SetState = typeof(Control).GetMethod("SetState", Instance, null, new[] { typeof(int), typeof(bool) }, null);
        private static readonly MethodInfo _GetStyle = typeof(Control).GetMethod("GetStyle", Instance);
        private static readonly MethodInfo _UpdateBounds = typeof(Control).GetMethod("UpdateBounds", Instance, null, Type.EmptyTypes, null);
        private static readonly MethodInfo _SetBoundsCore = typeof(Control).GetMethod("SetBoundsCore", Instance);
        private static readonly PropertyInfo _CreateParams = typeof(Control).GetProperty("CreateParams", Instance);
        /// <summary>
        /// Keys are held weakly, so an entry goes away with its control. A control's bits start at
        /// 0, so every flag reads false until it is set.
        /// </summary>
        private static readonly ConditionalWeakTable<Control, StateBits> _SideStates = new ConditionalWeakTable<Control, StateBits>();

        /// <summary>The key of the TextChanged handlers in Control.Events.</summary>
        public static readonly object EventText = StaticValue("TextChangedEvent") ?? StaticValue("EventText");

        private class StateBits
        {
            public int Bits;
        }

        private static FieldInfo Field(string name)
        {
            // Returns null when no field has that name, which the initializers above test with ??.
            return typeof(Control).GetField(name, Instance);
        }

        private static object StaticValue(string name)
        {
            FieldInfo field = typeof(Control).GetField(name, Static);
            // Null when the static field is absent.
            return field != null ? field.GetValue(null) : null;
        }

        public static bool GetState(Control control, int flag)
        {
            // Visibility and layout-deferred are answered from Mono's fields when those exist. Any
            // other flag, or either of these on .NET, goes to Control.GetState, and only when that
            // method is missing to the side bits.
            if (flag == STATE_VISIBLE && _IsVisible != null)
            {
                return (bool)_IsVisible.GetValue(control);
            }
            if (flag == STATE_LAYOUTDEFERRED && _LayoutPending != null)
            {
                return (bool)_LayoutPending.GetValue(control);
            }
            if (_GetState != null)
            {
                return (bool)_GetState.Invoke(control, new object[] { flag });
            }
            // Example: on fresh bits 0, SetState(c, 512, true) makes Bits 512, and GetState(c,
            // 512) then returns true.
            return (_SideStates.GetOrCreateValue(control).Bits & flag) != 0;
        }

        public static void SetState(Control control, int flag, bool value)
        {
            // Only layout-deferred is written to a Mono field here; every other flag goes to
            // Control.SetState or, when that method is missing, to the side bits.
            if (flag == STATE_LAYOUTDEFERRED && _LayoutPending != null)
            {
                _LayoutPending.SetValue(control, value);
            }
            else if (_SetState != null)
            {
                _SetState.Invoke(control, new object[] { flag, value });
            }
            else
            {
                StateBits state = _SideStates.GetOrCreateValue(control);
                // Sets or clears only this flag and leaves the other bits alone: Bits 514 with
                // flag 2 and false gives 512.
                state.Bits = value ? state.Bits | flag : state.Bits & ~flag;
            }
        }

        public static bool GetStyle(Control control, ControlStyles flag)
        {
            // Throws NullReferenceException when GetStyle was not found. Exceptions raised inside
            // the call arrive wrapped in TargetInvocationException.
            return (bool)_GetStyle.Invoke(control, new object[] { flag });
        }

        public static CreateParams Get_CreateParams(Control control)
        {
            return (CreateParams)_CreateParams.GetValue(control, null);
        }

        public static bool Get_HasMenu(Control control)
        {
            Form form = control as Form;
            // Only a Form whose Menu is set counts; every other control reports no menu.
            return form != null && form.Menu != null;
        }

        public static byte Get_layoutSuspendCount(Control control)
        {
            // Convert.ToByte accepts the counter whatever its integral type; a value above 255
            // throws OverflowException.
            return Convert.ToByte(_LayoutSuspended.GetValue(control));
        }

        public static void Set_layoutSuspendCount(Control control, byte value)
        {
            // The value is converted to the field's declared type, which differs between the Mono
            // and .NET fields.
            _LayoutSuspended.SetValue(control, Convert.ChangeType(value, _LayoutSuspended.FieldType));
        }

        /// <summary>Calls the control's (virtual) SetBoundsCore.</summary>
        public static void SetBoundsCore(Control control, int x, int y, int width, int height, BoundsSpecified specified)
        {
            // MethodInfo.Invoke dispatches virtually, so on the Gui controls this reaches their
            // SetBoundsCore overrides.
            _SetBoundsCore.Invoke(control, new object[] { x, y, width, height, specified });
        }

        public static void UpdateBounds(Control control)
        {
            // Uses the parameterless UpdateBounds overload selected by the lookup above.
            _UpdateBounds.Invoke(control, null);
        }
    }
}
