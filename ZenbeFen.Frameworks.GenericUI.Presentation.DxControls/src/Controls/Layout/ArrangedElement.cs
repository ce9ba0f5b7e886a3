using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Core;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout {
    /// <summary>
    /// Implements the arranged element for controls.
    /// </summary>
    /// <remarks>This class is a kind of duplicate of original
    /// System.Window.Forms.Control class implementation. To reduce this
    /// duplication, the original implementation has been modified. Using the
    /// new IGuiArrangedElementSupport interface the layouting support will be
    /// provided to the related original UI elements.
    /// </remarks>
    public class ArrangedElement : IArrangedElement, IComponent, IDisposable, IDisposedProperty {
 

		#region Delegates
        /// <summary>
        /// These delegate types match Control's own protected methods, so a control can hand its
        /// base implementation to the same-named method here, which calls it at the right point.
        /// </summary>
        public delegate void OnVisibleChangedDelegate(System.EventArgs e);
        public delegate void SetBoundsCoreDelegate(int x, int y, int width,
            int height, BoundsSpecified specified);
        public delegate void SetVisibleCoreDelegate(bool value);
        public delegate void WndProcDelegate(ref Message m);
   
		#endregion // #region Delegates


		#region Constructors and Destructors
        /// <param name="control">An original UI control.</param>
        internal ArrangedElement(Control control) {
            DbC.RequireParameterNotNull(this, control);
            _Control = control;
            // Properties exposes this store, and CommonProperties and the layout engine keep this
            // element's margin, padding, size limits and cached sizes in it.
            _PropertyStore = new PropertyStoreReflector(control);
            _State = new BitVector32();
            // Preferred-size caching is on from the start, and GetPreferredSize only reads or
            // writes the cache while this bit is set.
            _State[stateUsePreferredSizeCache] = true;
            // The parent element is looked up with FromControl, which never creates one, so it
            // stays null when the control has no parent or the parent has no element.
            // OnControlParentChanged refreshes it later.
            this._ParentArrangedElement = GetParentArrangedElement();
            this._CachedLayoutEventArgs = null;
            ExtendedLayoutEventsEnabled = false;
            _MessageReceived_WM_WINDOWPOSCHANGED = false;
            // The virtual Default* properties are called from this constructor, so a subclass
            // override runs before that subclass's constructor body and must not depend on its
            // fields. A value is stored only when it differs from the CommonProperties default.
            if (DefaultMargin != CommonProperties.DefaultMargin) {
                Margin = DefaultMargin;
            }
            if (DefaultMinimumSize != CommonProperties.DefaultMinimumSize) {
                MinimumSize = DefaultMinimumSize;
            }
            if (DefaultMaximumSize != CommonProperties.DefaultMaximumSize) {
                MaximumSize = DefaultMaximumSize;
            }
            // control.Anchor is read before the Anchor setter overwrites the control's own anchor
            // with Left|Top, so the caller's anchoring is carried into DefaultLayout and not lost.
            Anchor = control.Anchor;
            Dock = control.Dock;

            // Layout is initialised for all four bounds before the preferred-size cache is
            // cleared, so the first GetPreferredSize call computes a fresh value.
            LayoutEngine.InitLayout(
                this,
                BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width | BoundsSpecified.Height);
            CommonProperties.xClearPreferredSizeCache(this);

            // The handlers subscribed here stay attached until Dispose(true) removes them.
            SubscribeControlEvents();
        }
      
		#endregion // #region Constructors and Destructors


		#region Attributes
        /// <summary>
        /// ArrangedElement 'INTERFACE' IMPLEMENTATION
        /// </summary>
        private static readonly int WM_WINDOWPOSCHANGED = 71;

        /// <summary>
        /// Property Arranged element instance.
        /// </summary>
        private static readonly int PropArrangedElementInstance =
            PropertyStoreReflector.CreateKey();

        private readonly Control _Control;
        private readonly PropertyStoreReflector _PropertyStore;
        /// <summary>
        /// Holds the private flags defined below (preferred-size caching, dirty layout, clear
        /// cached args, visibility changing). It is internal so a parent can mark a child dirty,
        /// and a child can mark its parent dirty, directly.
        /// </summary>
        internal BitVector32 _State;
        private ArrangedElement _ParentArrangedElement;
        /// <summary>
        /// Layout arguments held back while layout is suspended. PerformLayout() replays them once
        /// and then resets this field to null.
        /// </summary>
        private LayoutEventArgs _CachedLayoutEventArgs;
        private bool _ExtendedLayoutEventsEnabled;
        /// <summary>
        /// Reset by SetBoundsCore before it calls the base implementation and set by WndProc when
        /// the message arrives. This shows whether the window acknowledged the new position.
        /// </summary>
        private bool _MessageReceived_WM_WINDOWPOSCHANGED;
        private bool _disposed = false;

        /// <summary>
        /// BitVector32.CreateMask yields successive single bits, so these four masks are 1, 2, 4
        /// and 8 in declaration order.
        /// </summary>
        private static readonly int stateUsePreferredSizeCache =
            System.Collections.Specialized.BitVector32.CreateMask();

        internal static readonly int stateLayoutIsDirty =
            System.Collections.Specialized.BitVector32.CreateMask(
                stateUsePreferredSizeCache);

        private static readonly int stateClearLayoutArgs =
            System.Collections.Specialized.BitVector32.CreateMask(
                stateLayoutIsDirty);

        private static readonly int stateVisibleCoreChanging =
            System.Collections.Specialized.BitVector32.CreateMask(
                stateClearLayoutArgs);

        /// <summary>
        /// These values are flags in the wrapped control's own state, read and written through
        /// ControlReflector.GetState/SetState. They are unrelated to the masks used with _State.
        /// </summary>
        private static readonly int STATE_VISIBLE = 2;

        private static readonly int STATE_LAYOUTDEFERRED = 512;

        internal static readonly int STATE_SIZELOCKEDBYOS = 65536;

        /// <summary>
        /// When true, SuspendLayout and both ResumeLayout overloads forward to the parent element
        /// instead of acting on this control. Nothing in this class sets it.
        /// </summary>
        protected bool IsParentLayouting = false;

        /// <summary>
        /// Event Auto size changed
        /// </summary>
        private EventHandler EventAutoSizeChanged;
        /// <summary>
        /// Event Margin changed
        /// </summary>
        private EventHandler EventMarginChanged;
        /// <summary>
        /// Event Padding changed
        /// </summary>
        private EventHandler EventPaddingChanged;


		#endregion // #region Attributes


      

        #region Implementation of IDisposable
        // <summary>
        // Dispose this object instance
        // </summary>
        // <remarks>Standard C# Dispose pattern</remarks>
        public void Dispose()
        {
            // Finalization is suppressed because only managed event subscriptions are released,
            // and that happens only when disposing is true.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Implementaton of the standard C# Dispose pattern
        // ReSharper disable VirtualMemberNeverOverriden.Global
        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call finds _disposed set and does nothing. Dispose(false) leaves
            // the element undisposed.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Unsubscribe events from objects
                    UnsubscribeControlEvents();

                    // Mark this instance as disposed
                    _disposed = true;
                }
            }
        }

        // ReSharper restore VirtualMemberNeverOverriden.Global
        #endregion

        #region Implementation of IGuiControlBase
        // <summary>
        // Get, if this instance is disposed 
        // </summary>
        public bool IsDisposed
        {
            // This reports only the element's own flag. GetAnyDisposingInHierarchy also checks the
            // control and its ancestors.
            get { return _disposed; }
        }

        // <summary>
        // Occours, when the instance will be disposed
        // </summary>
        public event EventHandler Disposed;
        #endregion

        #region Implementation of IComponent
        // <summary>
        // Get or set the site of this instance
        // </summary>
        public System.ComponentModel.ISite Site
        {
            get;
            set;
        }
        #endregion
     
        /// <summary>
        /// Clamps the request to MinimumSize/MaximumSize, asks GetPreferredSizeCore, and clamps the
        /// answer again. The cache is used only for an unbounded request. A disposing control
        /// always gets the cached value, because measuring it could need a destroyed handle.
        /// </summary>
        public virtual Size GetPreferredSize(Size proposedSize) {
            // Disposing/Disposed controls would have their handles destroyed.
            // Going through tree to figure out scaling is unnecessary. Return cached value.
            if (Control.IsDisposed || Control.Disposing) {
                return CommonProperties.xGetPreferredSizeCache(this);
            }

            proposedSize = LayoutUtils.ConvertZeroToUnbounded(proposedSize);
            proposedSize = ApplySizeConstraints(proposedSize);

            Size preferredSize;

            // The cache is consulted only when the constrained proposal still equals
            // LayoutUtils.MaxSize. If MaximumSize has clamped it, the proposal no longer matches
            // and the size is always recomputed. An empty cached size counts as a miss.
            if (_State[stateUsePreferredSizeCache]) {
                preferredSize = CommonProperties.xGetPreferredSizeCache(this);

                if (!preferredSize.IsEmpty &&
                      proposedSize == LayoutUtils.MaxSize) {
                    return preferredSize;
                }
            }

            // Switch back to unbounded bounding box.
            preferredSize = GetPreferredSizeCore(proposedSize);

            // Control authors don't get paid enough to properly adhere to our
            // unbounded layout model. Force them into the charade.
            preferredSize = ApplySizeConstraints(preferredSize);

            // Only an unbounded request is stored. Otherwise a size computed under a limit would
            // be returned later for an unlimited query.
            if (_State[stateUsePreferredSizeCache] &&
                 proposedSize == LayoutUtils.MaxSize) {
                CommonProperties.xSetPreferredSizeCache(
                    this, preferredSize);
            }

            return preferredSize;
        }

        public void SetBounds(Rectangle bounds, BoundsSpecified specified) {
            // This calls the control's own SetBoundsCore through ControlReflector. Constraints and
            // specified-bounds bookkeeping run only if that control routes its SetBoundsCore back
            // into SetBoundsCore here.
            ControlReflector.SetBoundsCore(
                Control,
                bounds.X,
                bounds.Y,
                bounds.Width,
                bounds.Height,
                specified);
        }

        public Rectangle Bounds {
            get {
                return Control.Bounds;
            }
        }

        public Control.ControlCollection Children {
            get {
                return Control.Controls;
            }
        }

        public void ClearChildren() {
            // HasChildren is false in this class, so the clear runs only in a subclass that
            // overrides it. The suspend/resume pair wraps the clear so removing children triggers
            // a single layout in ResumeLayout.
            if (HasChildren) {
                // Suspends the layout logic for the child before clearing.
                // We do this because removing controls causes a layout
                // to occur as we process the WM_PARENTNOTIFY.
                SuspendLayout();
                // Cached preferred sizes are dropped before the children go, so no later
                // measurement reuses sizes that included them.
                CommonProperties.xClearAllPreferredSizeCaches(this);
                try {
                    if (Children.Count > 0) {
                        Children.Clear();
                    }
                }
                finally {
                    ResumeLayout();
                }
            }
        }

        public Rectangle DisplayRectangle {
            get {
                return Control.DisplayRectangle;
            }
        }

        public bool ParticipatesInLayout {
            get {
                // Reads the visible flag from the control's internal state rather than
                // Control.Visible, so the answer is the control's own visibility bit.
                return ControlReflector.GetState(
                    Control,
                    STATE_VISIBLE);
            }
        }

        public Control Control {
            get {
                return _Control;
            }
        }


        /// <summary>
        /// With false, ClearChildren and the child loop in ResumeLayout(false) do nothing. A
        /// container subclass must override this to enable them.
        /// </summary>
        public virtual bool HasChildren {
            get {
                return false;
            }
        }

        void IArrangedElement.PerformLayout(
            IArrangedElement affectedElement, string propertyName) {
            // The affected element is reduced to its Control for LayoutEventArgs, and a null
            // element gives a null control.
            PerformLayout(
                new LayoutEventArgs(
                    affectedElement != null ?
                        affectedElement.Control :
                        null,
                    propertyName));
        }

        IArrangedElement IArrangedElement.Container {
            get {
                return ParentArrangedElement;
            }
        }

        PropertyStoreReflector IArrangedElement.Properties {
            get {
                return Properties;
            }
        }

        internal bool ExtendedLayoutEventsEnabled {
            get {
                return _ExtendedLayoutEventsEnabled;
            }
            set {
                _ExtendedLayoutEventsEnabled = value;
            }
        }

        internal PropertyStoreReflector Properties {
            get {
                return _PropertyStore;
            }
        }

        internal virtual void InitLayout() {
            SuspendLayout();
            try {
                LayoutEngine.InitLayout(
                    this,
                    BoundsSpecified.X | BoundsSpecified.Y |
                        BoundsSpecified.Width | BoundsSpecified.Height);
            }
            finally {
                ResumeLayout(false);
            }
        }

        /// <summary>
        /// This is the core layout step. It defers while the control's suspend counter is non-zero,
        /// and otherwise runs OnLayout with the counter held at 1. Nothing happens at all while
        /// this element, the control or any ancestor is disposing.
        /// </summary>
        internal void PerformLayout(LayoutEventArgs args) {
            // Don't bother performing perform layout during dispose.
            if (!GetAnyDisposingInHierarchy()) {
                // While suspended, the request is recorded as deferred on the control.
                // ResumeLayout(true) checks that flag when the count returns to zero.
                if (layoutSuspendCount > 0) {
                    ControlReflector.SetState(
                        Control,
                        STATE_LAYOUTDEFERRED,
                        true);
                    // The first deferred arguments are kept. Later ones replace them only after a
                    // ResumeLayout that performed no layout has set stateClearLayoutArgs, and a
                    // null argument never replaces them. The flag is cleared once it has been
                    // used.
                    if (_CachedLayoutEventArgs == null ||
                          (_State[stateClearLayoutArgs] && args != null)) {
                        _CachedLayoutEventArgs = args;
                        if (_State[stateClearLayoutArgs]) {
                            _State[stateClearLayoutArgs] = false;
                        }
                    }

                    // A small discussion about what this actually does...
                    // Normally the LayoutEngine for DefaultLayout isn't
                    // initialized with this LayoutEventArgs until the child
                    // control that originated this call hits layout.  We need
                    // to make sure our LayoutEngine gets these bits.
                    LayoutEngine.ProcessSuspendedLayoutEventArgs(this, args);
                    return;
                }

                // Holding the counter at 1 makes any PerformLayout raised from inside OnLayout
                // take the deferred branch above rather than recursing.
                layoutSuspendCount = 1;
                try {
                    OnLayout(args);
                }
                finally {
                    // Clearing the deferred flag and resetting the counter in finally keeps the
                    // control from staying suspended when the layout throws.
                    ControlReflector.SetState(
                        Control,
                        STATE_LAYOUTDEFERRED,
                        false);
                    _State[stateLayoutIsDirty] = false;
                    layoutSuspendCount = 0;
                    // OnLayout marks the parent dirty when the engine reports that this element's
                    // preferred size may have changed. The parent is then laid out again under
                    // PreferredSize.
                    if (ParentArrangedElement != null &&
                            ParentArrangedElement._State[stateLayoutIsDirty]) {
                        LayoutTransaction.DoLayout(
                            ParentArrangedElement,
                            this,
                            PropertyNames.PreferredSize);
                    }
                }
            }
        }

        /// <summary>
        /// Only the size matters here, so the origin is fixed at 0,0 and only the Size of the
        /// constrained rectangle is returned.
        /// </summary>
        internal Size ApplySizeConstraints(Size proposedSize) {
            return ApplyBoundsConstraints(
                0,
                0,
                proposedSize.Width,
                proposedSize.Height).Size;
        }

        internal Size ApplySizeConstraints(int width, int height) {
            return ApplyBoundsConstraints(
                0,
                0,
                width,
                height).Size;
        }

        internal virtual Rectangle ApplyBoundsConstraints(
            int suggestedX,
            int suggestedY,
            int proposedWidth,
            int proposedHeight) {
            // With neither limit set, the proposal is returned unchanged, with no conversion of
            // zero sizes.
            if (MaximumSize == Size.Empty &&
                MinimumSize == Size.Empty) {
                return new Rectangle(
                    suggestedX,
                    suggestedY,
                    proposedWidth,
                    proposedHeight);
            }

            // A zero dimension in MaximumSize is converted before the intersection, so an unset
            // width or height does not shrink the proposal to zero.
            Size maximumSize = LayoutUtils.ConvertZeroToUnbounded(
                MaximumSize);

            Rectangle newBounds = new Rectangle(suggestedX, suggestedY, 0, 0);
            newBounds.Size = LayoutUtils.IntersectSizes(
                new Size(
                    proposedWidth,
                    proposedHeight),
                maximumSize);
            // The minimum is applied after the maximum, and this order decides which limit ends up
            // in the result when the two overlap.
            newBounds.Size = LayoutUtils.UnionSizes(
                newBounds.Size,
                MinimumSize);
            return newBounds;
        }

        /// <summary>
        /// The base preferred size is simply the size last recorded by UpdateSpecifiedBounds.
        /// Subclasses override this to measure content.
        /// </summary>
        internal virtual Size GetPreferredSizeCore(Size proposedSize) {
            return CommonProperties.GetSpecifiedBounds(this).Size;
        }

        /// <summary>
        /// Converts a client-area size to a window size. AdjustWindowRectEx grows the rectangle by
        /// the non-client area implied by the control's current CreateParams style, extended style
        /// and menu flag.
        /// </summary>
        internal Size SizeFromClientSize(int width, int height) {
            GuiNativeMethods.RECT rect =
                new GuiNativeMethods.RECT(0, 0, width, height);
            CreateParams cp = ControlReflector.Get_CreateParams(Control);

            GuiSafeNativeMethods.AdjustWindowRectEx(
                ref rect,
                cp.Style,
                ControlReflector.Get_HasMenu(Control),
                cp.ExStyle);
            return rect.Size;
        }

        public ArrangedElement ParentArrangedElement {
            get {
                return _ParentArrangedElement;
            }
        }

        /// <summary>
        /// This returns null when there is no parent element, even if Control.Parent is set.
        /// </summary>
        public Control ParentControl {
            get {
                if (ParentArrangedElement == null) {
                    return null;
                }

                return ParentArrangedElement.Control;
            }
        }

        /// <summary>
        /// Every element shares the DefaultLayout singleton unless a subclass supplies another
        /// engine. AutoSize compares against this instance.
        /// </summary>
        public virtual LayoutEngine LayoutEngine {
            get {
                return DefaultLayout.Instance;
            }
        }

        /// <summary>
        /// Size.Empty becomes an unbounded request in GetPreferredSize, so this is the path that
        /// can read and fill the preferred-size cache.
        /// </summary>
        public Size PreferredSize {
            get {
                return GetPreferredSize(Size.Empty);
            }
        }

        /// <summary>
        /// This delegates to Control.SuspendLayout, while ResumeLayout(bool) decrements the
        /// control's counter itself through layoutSuspendCount. Each suspend must therefore be
        /// paired with one of the ResumeLayout overloads here.
        /// </summary>
        public void SuspendLayout()
        {
            if (IsParentLayouting)
            {
                if (_ParentArrangedElement != null)
                {
                    _ParentArrangedElement.SuspendLayout();
                }
                else
                {
                    // With IsParentLayouting set and no parent element, nothing is suspended. The
                    // matching ResumeLayout must hit the same branch and also do nothing.
                    Log.Debug(this, "Cannot suspend layouting without parent");
                }
            }
            else
            {
                Control.SuspendLayout();
            }
        }

        /// <summary>
        /// Replays arguments cached during suspension, or lays out with no affected control or
        /// property. The cache is emptied after the replay so a later call does not repeat it.
        /// </summary>
        public void PerformLayout()
        {
            if (_CachedLayoutEventArgs != null)
            {
                PerformLayout(_CachedLayoutEventArgs);
                _CachedLayoutEventArgs = null;
                _State[stateClearLayoutArgs] = false;
            }
            else
            {
                PerformLayout(null, null);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public void PerformLayout(Control affectedControl, string affectedProperty)
        {
            PerformLayout(new LayoutEventArgs(affectedControl, affectedProperty));
        }

        public void ResumeLayout()
        {
            if (IsParentLayouting)
            {
                if (_ParentArrangedElement != null)
                {
                    _ParentArrangedElement.ResumeLayout();
                }
                else
                {
                    Log.Debug(this, "Cannot resume layouting without parent");
                }
            }
            else
            {
                // The parameterless resume always requests layout and then repaints the control,
                // whether or not a layout actually ran.
                ResumeLayout(true);
                Control.Invalidate();
            }
        }

        public void ResumeLayout(bool performLayout)
        {
            if (IsParentLayouting)
            {
                if (_ParentArrangedElement != null)
                {
                    _ParentArrangedElement.ResumeLayout(performLayout);
                }
                else
                {
                    Log.Debug(this, "Cannot ResumeLayout layouting without parent");
                }
            }
            else
            {
                bool performedLayout = false;
                // The counter is decremented only while positive, so an unmatched resume leaves it
                // at zero. Example: after two suspends and a deferred request, the first
                // ResumeLayout(true) takes the count to 1 and lays nothing out, and the second
                // takes it to 0 and calls PerformLayout().
                if (layoutSuspendCount > 0)
                {
                    layoutSuspendCount--;
                    if (layoutSuspendCount == 0 &&
                        ControlReflector.GetState(Control, STATE_LAYOUTDEFERRED))
                    {
                        if (performLayout)
                        {
                            PerformLayout();
                            performedLayout = true;
                        }
                    }
                }

                // When no layout ran, the next deferred arguments may replace the stale cached
                // ones (see PerformLayout(LayoutEventArgs)).
                if (!performedLayout)
                {
                    _State[stateClearLayoutArgs] = true;
                }

                // When layout is skipped, the preferred-size caches are dropped and every child's
                // layout is re-initialised, so the next layout starts from current values.
                if (!performLayout)
                {
                    CommonProperties.xClearPreferredSizeCache(this);
                    if (HasChildren)
                    {
                        Control.ControlCollection controlsCollection = Control.Controls;
                        for (int i = 0; i < controlsCollection.Count; i++)
                        {
                            // Force-creating ensures each child has an element to initialise, even
                            // a child that never had one attached.
                            ArrangedElement arrangedElement = ArrangedElement.FromControlForceCreate(controlsCollection[i]);
                            LayoutEngine.InitLayout(arrangedElement, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width | BoundsSpecified.Height);
                            CommonProperties.xClearPreferredSizeCache(arrangedElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The parent element is suspended for the whole update, the new bounds are constrained and
        /// passed to the base implementation, and then the parent is resumed with layout. When the
        /// bounds differ, a layout transaction runs on the parent or on this element.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public virtual void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified, SetBoundsCoreDelegate baseSetBoundsCore)
        {
            DbC.RequireParameterNotNull(this, baseSetBoundsCore);
            if (ParentArrangedElement != null)
            {
                ParentArrangedElement.SuspendLayout();
            }
            bool ensureLayout = false;
            bool boundsHasChanged = false;
            try
            {
                Rectangle controlBounds = Control.Bounds;
                // Identical bounds skip the bookkeeping, but the base implementation is still
                // called. ensureLayout stays false, so no extra layout is queued.
                if (controlBounds.X != x || controlBounds.Y != y || controlBounds.Width != width || controlBounds.Height != height)
                {
                    // The requested bounds are stored before any clamping, so later layouts can
                    // return to what the caller asked for once limits are relaxed.
                    CommonProperties.UpdateSpecifiedBounds(this, x, y, width, height, specified);
                    // preprocess the size before we call the base impl.
                    Rectangle adjustedBounds = ApplyBoundsConstraints(x, y, width, height);
                    width = adjustedBounds.Width;
                    height = adjustedBounds.Height;
                    x = adjustedBounds.X;
                    y = adjustedBounds.Y;
                    ensureLayout = true;
                    // Negative sizes count as zero in this comparison. Example: a current width of
                    // -5 and a new width of 0 give 0 and 0, so the width alone does not mark the
                    // bounds as changed.
                    boundsHasChanged = Math.Max(controlBounds.Width, 0) != Math.Max(width, 0) || Math.Max(controlBounds.Height, 0) != Math.Max(height, 0) || controlBounds.X != x || controlBounds.Y != y;
                    _MessageReceived_WM_WINDOWPOSCHANGED = false;
                }

                // If the window has a handle, its size is not locked and no WM_WINDOWPOSCHANGED
                // arrived during this call, the control's bounds are refreshed directly with
                // ControlReflector.UpdateBounds.
                baseSetBoundsCore(x, y, width, height, specified);

                // WM_WINDOWPOSCHANGED may not be invoked, but be received when SetBoundsCore was called. Some situation:
                // 1. WinForms Timer with Interval=1 and this call is included in this scenario -> WM_WINDOWPOSCHANGED not received.
                //    in this case we have to call it directly
                // 2. Call of SetBoundsCore() with no changed values -> WM_WINDOWPOSCHANGED is never received
                //    in this case we don't need to update our data
                // 3. WM_WINDOWPOSCHANGED is expected but hasn't received. UpdateBounds will be called (no infinite loop in Control.UpdateBounds())
                if (ensureLayout &&
                    !_MessageReceived_WM_WINDOWPOSCHANGED &&
                    Control.IsHandleCreated &&
                    !ControlReflector.GetState(Control, STATE_SIZELOCKEDBYOS))
                {
                    // situation #1
                    ControlReflector.UpdateBounds(Control);

                    // An error is logged when a real change was expected but the control still
                    // reports its old bounds after the direct refresh.
                    if (boundsHasChanged && Control.Bounds == controlBounds)
                    {
                        Log.Error(this, "The WM_WINDOWPOSCHANGED message not received after SetBoundsCore call and Control bound are not changed too, but was expected.");
                    }
                }
            }
            finally
            {
                // The finally block always resumes the parent suspended above, even on failure.
                // The parent's cache is cleared and this element re-initialised for the specified
                // bounds first, so the parent's layout sees the new size.
                if (ParentArrangedElement != null)
                {
                    CommonProperties.xClearPreferredSizeCache(ParentArrangedElement);
                    ParentArrangedElement.LayoutEngine.InitLayout(this, specified);
                    ParentArrangedElement.ResumeLayout(true);
                }

                // A layout runs only when the bounds differed at entry.
                if (ensureLayout)
                {
                    // If our parent hasn't been set yet, we should default to our parent being the Control.Parent.
                    ArrangedElement elementToLayout = ParentArrangedElement;

                    // When the control has a parent but no parent element, the layout is run on
                    // this element instead.
                    if (elementToLayout == null && Control.Parent != null)
                    {
                        elementToLayout = this;
                    }
                    LayoutTransaction.DoLayout(
                        elementToLayout,
                        this,
                        PropertyNames.Bounds);
                }
            }
        }

        /// <summary>
        /// The control must pass every message through here, with its base WndProc, for
        /// SetBoundsCore's acknowledgement check to work.
        /// </summary>
        public virtual void WndProc(ref Message m, WndProcDelegate baseWndProc)
        {
            DbC.RequireParameterNotNull(this, baseWndProc);

            // Optimization to not set boundsChangeDone as soon as WM_WINDOWPOSCHANGED was received during ParentArrangedElement::SetBoundsCore (if isn't already set)
            if (m.Msg == WM_WINDOWPOSCHANGED)
            {
                // The flag is only ever set here. SetBoundsCore resets it before each real bounds
                // change.
                _MessageReceived_WM_WINDOWPOSCHANGED = true;
            }
            baseWndProc(ref m);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public virtual void SetVisibleCore(bool value, SetVisibleCoreDelegate baseSetVisibleCore)
        {
            // The flag tells OnVisibleChanged and OnControlLayout that the change is coming from
            // inside this base SetVisibleCore call. It is cleared in finally so an exception
            // cannot leave it set.
            _State[stateVisibleCoreChanging] = true;
            try
            {
                baseSetVisibleCore(value);
            }
            finally
            {
                _State[stateVisibleCoreChanging] = false;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public virtual void OnVisibleChanged(EventArgs e, OnVisibleChangedDelegate baseOnVisibleChanged)
        {
            // Only a visibility change raised during SetVisibleCore is wrapped in a layout
            // transaction on the parent, so the parent lays out after the base handler has run.
            if (_State[stateVisibleCoreChanging])
            {
                using (new LayoutTransaction(ParentArrangedElement, this, PropertyNames.Visible))
                {
                    // The flag is cleared before the base handler runs, so layout events it raises
                    // no longer match the condition in OnControlLayout.
                    _State[stateVisibleCoreChanging] = false;
                    baseOnVisibleChanged(e);
                }
            }
            else
            {
                baseOnVisibleChanged(e);
            }
        }

        /// <summary>
        /// The getter reads the value held in DefaultLayout, not Control.Anchor. The setter leaves
        /// the control itself anchored Left|Top and records the requested value for the parent's
        /// layout.
        /// </summary>
        public virtual AnchorStyles Anchor
        {
            get
            {
                return DefaultLayout.GetAnchor(this);
            }
            set
            {
                Control.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                DefaultLayout.SetAnchor(ParentArrangedElement, this, value);
            }
        }

        public virtual DockStyle Dock
        {
            get
            {
                return DefaultLayout.GetDock(this);
            }
            set
            {
                // The value is set on the control and in DefaultLayout while layout is suspended.
                // ResumeLayout then performs one layout and invalidates the control.
                SuspendLayout();
                try
                {
                    Control.Dock = value;
                    DefaultLayout.SetDock(this, value);
                }
                finally
                {
                    ResumeLayout();
                }
            }
        }

        public virtual bool AutoSize
        {
            get
            {
                return CommonProperties.GetAutoSize(this);
            }
            set
            {
                // Setting the current value does nothing and raises no event.
                if (value != AutoSize)
                {
                    CommonProperties.SetAutoSize(this, value);
                    if (ParentArrangedElement != null)
                    {
                        // When auto-size is turned on under a DefaultLayout parent, the parent's
                        // engine re-initialises this element's size before the layout transaction
                        // runs.
                        if (value && ParentArrangedElement.LayoutEngine == DefaultLayout.Instance)
                        {
                            ParentArrangedElement.LayoutEngine.InitLayout(this, BoundsSpecified.Size);
                        }
                        // Without a parent element no layout runs, but AutoSizeChanged is still
                        // raised.
                        LayoutTransaction.DoLayout(ParentArrangedElement, this, PropertyNames.AutoSize);
                    }
                    OnAutoSizeChanged();
                }
            }
        }

        public event EventHandler AutoSizeChanged
        {
            add
            {
                EventAutoSizeChanged += value;
            }
            remove
            {
                EventAutoSizeChanged -= value;
            }
        }

        public virtual GuiAutoSizeMode AutoSizeMode
        {
            get
            {
                return CommonProperties.GetAutoSizeMode(this);
            }
            set
            {
                CommonProperties.SetAutoSizeMode(this, value);
            }
        }

        public Size MaximumSize
        {
            get
            {
                return CommonProperties.GetMaximumSize(this, DefaultMaximumSize);
            }
            set
            {
                // Assigning Size.Empty removes the stored maximum instead of storing an empty
                // size, so the getter falls back to DefaultMaximumSize.
                if (value == Size.Empty)
                {
                    CommonProperties.ClearMaximumSize(this);
                }
                else if (value != MaximumSize)
                {
                    CommonProperties.SetMaximumSize(this, value);
                }
            }
        }

        public Size MinimumSize
        {
            get
            {
                return CommonProperties.GetMinimumSize(this, DefaultMinimumSize);
            }
            set
            {
                // Unlike MaximumSize, Size.Empty has no clearing path here and is stored like any
                // other value when it differs.
                if (value != MinimumSize)
                {
                    CommonProperties.SetMinimumSize(this, value);
                }
            }
        }

        public GuiPadding Margin
        {
            get
            {
                return CommonProperties.GetMargin(this);
            }
            set
            {
                // Negative margins are clamped to zero before the comparison, so a negative value
                // that clamps to the current margin raises no event.
                value = LayoutUtils.ClampNegativePaddingToZero(value);
                if (value != Margin)
                {
                    CommonProperties.SetMargin(this, value);
                    OnMarginChanged();
                }
            }
        }

        public event EventHandler MarginChanged
        {
            add
            {
                EventMarginChanged += value;
            }
            remove
            {
                EventMarginChanged -= value;
            }
        }

        public GuiPadding Padding
        {
            get
            {
                return CommonProperties.GetPadding(this, DefaultPadding);
            }
            set
            {
                if (value != Padding)
                {
                    CommonProperties.SetPadding(this, value);
                    // Since this may have an effect on our parent's layout we need to perf layout.
                    _State[stateLayoutIsDirty] = true;
                    // The dirty bit is set first. The parent's transaction and the PaddingChanged
                    // handlers run next, and a PerformLayout on this element during them clears
                    // the bit.
                    using (new LayoutTransaction(ParentArrangedElement, this, PropertyNames.GuiPadding))
                    {
                        OnPaddingChanged();
                    }
                    // If nothing has laid out this element by now, it lays itself out, so the new
                    // padding always reaches its children.
                    if (_State[stateLayoutIsDirty])
                    {
                        LayoutTransaction.DoLayout(this, this, PropertyNames.GuiPadding);
                    }
                }
            }
        }

        public event EventHandler PaddingChanged
        {
            add
            {
                EventPaddingChanged += value;
            }
            remove
            {
                EventPaddingChanged -= value;
            }
        }

        protected virtual void OnLayout(LayoutEventArgs e) {
            // A true result from the engine marks the parent dirty, and PerformLayout or
            // OnControlLayout then relays out the parent.
            if (LayoutEngine.Layout(this, e)) {
                if (ParentArrangedElement != null) {
                    ParentArrangedElement._State[stateLayoutIsDirty] = true;
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        protected virtual Size SizeFromClientSize(Size clientSize)
        {
           return SizeFromClientSize(clientSize.Width, clientSize.Height);
        }

        protected ArrangedElement GetParentArrangedElement() {
            return ArrangedElement.FromControl(Control.Parent);
        }

        protected virtual void OnControlDockChanged(object sender, EventArgs e) {
            // The element's stored Anchor and Dock are copied from the control whenever either
            // differs from it. This runs inside a suspend/resume pair, so only one layout follows.
            if (Anchor != Control.Anchor || Dock != Control.Dock) {
                SuspendLayout();
                Anchor = Control.Anchor;
                Dock = Control.Dock;
                LayoutEngine.InitLayout(this, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width | BoundsSpecified.Height);
                ResumeLayout();
            }
        }

        /// <summary>
        /// Size changes can come from the layout engine itself. The cached preferred size is
        /// dropped before the parent is asked to lay out again.
        /// </summary>
        protected virtual void OnControlSizeChanged(object sender, EventArgs e) {
            // VSWhidbey 93854 - ControlSizeChanged events can occur as a result of LayoutEngine updates.
            // We need to dirty our own preferred size using CommonProperties.
            CommonProperties.xClearPreferredSizeCache(this);
            LayoutTransaction.DoLayout(ParentArrangedElement, this, PropertyNames.Bounds);
        }

        protected virtual void OnControlParentChanged(object sender, EventArgs e) {
            // Without this the parent reference would remain the one resolved at construction.
            // FromControl returns null if the new parent has no element.
            _ParentArrangedElement = GetParentArrangedElement();
        }

        protected virtual void OnControlLayout(object sender, LayoutEventArgs e) {
            // This acts only on a Visible layout event that arrives while SetVisibleCore is in
            // progress and extended layout events are enabled. The constructor turns those events
            // off, and the internal setter turns them on.
            if (e.AffectedProperty != null &&
                _ExtendedLayoutEventsEnabled &&
                _State[stateVisibleCoreChanging] &&
                WindowsFormsUtils.SafeCompareStrings(e.AffectedProperty, PropertyNames.Visible, true /* ignoreCase */)) {
                OnLayout(e);
                if (ParentArrangedElement != null &&
                    ParentArrangedElement._State[stateLayoutIsDirty]) {
                    LayoutTransaction.DoLayout(
                        ParentArrangedElement,
                        this,
                        PropertyNames.PreferredSize);
                }
            }
        }

        #region Arranged element accessors required for compatibility reasons

        /// <summary>
        /// These are read by the constructor and by the MaximumSize, MinimumSize and Padding
        /// getters. An override changes both the initial value and the fallback.
        /// </summary>
        protected virtual GuiPadding DefaultMargin {
            get { return CommonProperties.DefaultMargin; }
        }

        protected virtual Size DefaultMaximumSize {
            get { return CommonProperties.DefaultMaximumSize; }
        }

        protected virtual Size DefaultMinimumSize {
            get { return CommonProperties.DefaultMinimumSize; }
        }

        protected virtual GuiPadding DefaultPadding {
            get { return GuiPadding.Empty; }
        }

        protected virtual Size DefaultSize {
            get { return Size.Empty; }
        }

        #endregion

        protected virtual void OnAutoSizeChanged() {
            if (EventAutoSizeChanged != null) {
                EventAutoSizeChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnMarginChanged() {
            if (EventMarginChanged != null) {
                EventMarginChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPaddingChanged() {
            // With ResizeRedraw set, the control is invalidated so the new padding is repainted.
            if (ControlReflector.GetStyle(Control, ControlStyles.ResizeRedraw) == true) {
                // invalidate after layout is performed.
                Control.Invalidate();
            }

            if (EventPaddingChanged != null) {
                EventPaddingChanged(this, EventArgs.Empty);
            }
        }

        #region Methods for event subscription

        /// <summary>
        /// Subscribes to this/all needed control events.
        /// </summary>
        private void SubscribeControlEvents() {
            // These are instance handlers on the control, so the element stays reachable from it
            // until Dispose removes them.
            Control.DockChanged += OnControlDockChanged;
            Control.SizeChanged += OnControlSizeChanged;
            Control.ParentChanged += OnControlParentChanged;
            Control.Layout += OnControlLayout;
        }

        /// <summary>
        /// Unsubscribes from this/all needed control events.
        /// </summary>
        private void UnsubscribeControlEvents() {
            Control.DockChanged -= OnControlDockChanged;
            Control.SizeChanged -= OnControlSizeChanged;
            Control.ParentChanged -= OnControlParentChanged;
            Control.Layout -= OnControlLayout;
        }

        #endregion

        /// <summary>
        /// Reads and writes the wrapped control's own suspend counter through ControlReflector, so
        /// suspends made with Control.SuspendLayout are counted here too. It is a byte.
        /// </summary>
        private byte layoutSuspendCount
        {
            get
            {
                return ControlReflector.Get_layoutSuspendCount(Control); 
            }
            set
            {
                ControlReflector.Set_layoutSuspendCount(Control, value); 
            }
        }

        /// <summary>
        /// The control and each ancestor are checked for Disposing, then this element's own
        /// disposed flag.
        /// </summary>
        private bool GetAnyDisposingInHierarchy() {
            for (Control c = Control; c != null; c = c.Parent) {
                if (c.Disposing) {
                    return true;
                }
            }

            return _disposed;
        }

        #region Getter functions

        /// <summary>
        /// Never throws. It returns null when no element exists for the control.
        /// </summary>
        public static ArrangedElement FromControl(Control control) {
            return ArrangedElement.FromControl(control, false);
        }

        /// <summary>
        /// A null control returns null even when throwException is true. Otherwise DbC.Fail runs
        /// only if no element was found.
        /// </summary>
        public static ArrangedElement FromControl(Control control, bool throwException) {
            ArrangedElement ret = null;

            if (control != null) {
                // A control implementing IGuiArrangedElementSupport supplies its own element, and
                // the property store is not consulted.
                if (control is IGuiArrangedElementSupport) {
                    ret = (control as IGuiArrangedElementSupport).ArrangedElementImpl;
                }
                else {
                    // Other controls keep their element in their property store under the shared
                    // PropArrangedElementInstance key.
                    PropertyStoreReflector propertyStore = new PropertyStoreReflector(control);
                    ret = propertyStore.GetObject(PropArrangedElementInstance) as ArrangedElement;
                }

                if (throwException && ret == null) {
                    DbC.Fail(
                        typeof(ArrangedElement),
                        String.Format("Failed to get an ArrangedElement instance from a Control: Name = {0}; Type = {1}", control.Name, control.GetType()));
                }
            }

            return ret;
        }

        /// <summary>
        /// Like FromControl, but a control without IGuiArrangedElementSupport gets a new element,
        /// which is stored under the shared key so later lookups find the same instance.
        /// </summary>
        internal static ArrangedElement FromControlForceCreate(Control control) {
            ArrangedElement ret = null;

            if (control != null) {
                if (control is IGuiArrangedElementSupport) {
                    ret = (control as IGuiArrangedElementSupport).ArrangedElementImpl;
                }
                else {
                    PropertyStoreReflector propertyStore = new PropertyStoreReflector(control);
                    ret = propertyStore.GetObject(PropArrangedElementInstance) as ArrangedElement;
                    // An element created here has only the constructor's defaults and subscribes
                    // to the control's events immediately. That is why a severe message is logged.
                    if (ret == null) {
                        ret = new ArrangedElement(control);
                        propertyStore.SetObject(PropArrangedElementInstance, ret);
                        Log.Severe(
                            typeof(ArrangedElement),
                            String.Format("An ArrangedElement is automatically provided for a control, but not properly initialized."));
                    }
                }

                // This check can still fail when an IGuiArrangedElementSupport control returns
                // null, because no element is created on that path.
                DbC.Ensure(
                    typeof(ArrangedElement),
                    ret != null,
                    String.Format("Failed to get/create an ArrangedElement instance from a Control: Name = {0}; Type = {1}", control.Name, control.GetType()));
            }

            return ret;
        }

        #endregion // #region Getter functions

   
    }
}
