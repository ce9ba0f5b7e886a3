/*
 * Batches layout update requests across a tree of controllers: a request marks its controller and
 * asks the root to schedule one run on the GUI thread, through the owner's window, the nearest
 * synchronizing object up the tree, or the owner's HandleCreated event when neither can take the
 * call yet. The run suspends the layout of the container elements in the tree, raises
 * PerformLayout on each marked controller with parents before children, repeats while handlers
 * leave new requests, then resumes the containers so each lays out once. Two flags keep a second
 * run from being queued while one is queued or running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// Gathers the layout update requests of a tree of menu controls and runs them together, later
    /// on the GUI thread: each controller with a pending request raises PerformLayout (parents before
    /// their children), while the containers of the whole tree have their layout suspended; they lay
    /// out once when it resumes.
    /// </summary>
    public class LayoutController : IGuiLayoutController
    {
        private readonly Control _Owner;
        /// <summary>
        /// Controls whose elements are suspended during a run while IsContainer is set.
        /// </summary>
        private readonly List<Control> _Containers = new List<Control>();
        private readonly List<ArrangedElement> _SuspendedContainers = new List<ArrangedElement>();
        private readonly List<LayoutController> _Children = new List<LayoutController>();
        private LayoutController _Parent;
        /// <summary>
        /// Set by RequestLayoutUpdate and cleared in RunPending just before PerformLayout is
        /// raised.
        /// </summary>
        private bool _IsLayoutUpdateRequested;
        /// <summary>
        /// This and _IsRunning keep ScheduleRun from queueing a second run while one is queued or
        /// running.
        /// </summary>
        private bool _IsRunScheduled;
        private bool _IsRunning;
        private ISynchronizeInvoke _SynchronizingObject;

        public LayoutController(Control owner)
            : this(owner, new Control[] { owner })
        {
        }

        public LayoutController(Control owner, Control[] containers)
        {
            _Owner = owner;
            _Containers.AddRange(containers);
            // A new controller suspends its containers by default.
            IsContainer = true;
        }

        public LayoutController(TableLayoutPanel layoutContainer, GuiScrollableControl scrollContainer, EddMenuPanel owner)
            : this(owner, new Control[] { layoutContainer, scrollContainer, owner })
        {
        }

        /// <summary>Raised when a requested layout update runs.</summary>
        public event EventHandler PerformLayout;

        /// <summary>Whether the owner's containers are suspended while the tree updates.</summary>
        public bool IsContainer { get; set; }

        /// <summary>Whether the owner is laid out by this controller (else by its presentation component).</summary>
        public bool IsEmbedded { get; set; }

        /// <summary>Whether an update was requested in this controller's tree and has not run yet.</summary>
        public bool IsLayoutUpdatePending
        {
            get
            {
                // The request flags of the whole subtree are checked depth first, stopping at the
                // first one set.
                if (_IsLayoutUpdateRequested)
                {
                    return true;
                }
                foreach (LayoutController child in _Children)
                {
                    if (child.IsLayoutUpdatePending)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>A controller for another owner with the same parent and settings.</summary>
        public LayoutController Clone(Control owner)
        {
            LayoutController clone = new LayoutController(owner, _Containers.ToArray());
            clone.IsContainer = IsContainer;
            clone.IsEmbedded = IsEmbedded;
            clone._SynchronizingObject = _SynchronizingObject;
            // The clone joins the same parent, so its requests are run by that tree's root.
            clone.SetParent(_Parent);
            return clone;
        }

        public void SetParent(LayoutController parent)
        {
            if (_Parent == parent)
            {
                return;
            }
            if (_Parent != null)
            {
                // SetParent keeps a controller in the child list of one parent at most.
                _Parent._Children.Remove(this);
            }
            _Parent = parent;
            if (_Parent != null)
            {
                _Parent._Children.Add(this);
                // A request made before joining was scheduled elsewhere, so the new root is asked
                // to run it as well.
                if (_IsLayoutUpdateRequested)
                {
                    Root.ScheduleRun();
                }
            }
        }

        /// <summary>An element whose layout is suspended too while the tree updates.</summary>
        public void SuspendContainer(ArrangedElement element)
        {
            // Adding the same element twice has no effect.
            if (!_SuspendedContainers.Contains(element))
            {
                _SuspendedContainers.Add(element);
            }
        }

        /// <summary>The object whose thread the updates run on (the GUI thread).</summary>
        public void SetConsumerSynchronizingObject(object synchronizingObject)
        {
            // Anything that is not an ISynchronizeInvoke clears the setting, and the controller
            // then uses an ancestor's object.
            _SynchronizingObject = synchronizingObject as ISynchronizeInvoke;
        }

        public void RequestLayoutUpdate()
        {
            _IsLayoutUpdateRequested = true;
            Root.ScheduleRun();
        }

        private LayoutController Root
        {
            get
            {
                LayoutController root = this;
                // Walks up the parents; requests schedule their run on the top of the tree.
                while (root._Parent != null)
                {
                    root = root._Parent;
                }
                return root;
            }
        }

        private ISynchronizeInvoke SynchronizingObject
        {
            get
            {
                // The nearest controller up the chain with its own synchronizing object wins, so
                // children use an ancestor's unless they set one.
                for (LayoutController c = this; c != null; c = c._Parent)
                {
                    if (c._SynchronizingObject != null)
                    {
                        return c._SynchronizingObject;
                    }
                }
                return null;
            }
        }

        /// <summary>Runs the tree's updates later on the GUI thread (once the owner has a window).</summary>
        private void ScheduleRun()
        {
            if (_IsRunScheduled || _IsRunning)
            {
                return;
            }
            _IsRunScheduled = true;
            ISynchronizeInvoke synchronizingObject = SynchronizingObject;
            // An owner with a window takes the call first; a synchronizing object that is a
            // control without a window cannot take one yet, so the owner's HandleCreated event is
            // used instead.
            if (_Owner != null && _Owner.IsHandleCreated)
            {
                _Owner.BeginInvoke(new MethodInvoker(Run));
            }
            else if (synchronizingObject != null && !(synchronizingObject is Control && !((Control)synchronizingObject).IsHandleCreated))
            {
                synchronizingObject.BeginInvoke(new MethodInvoker(Run), null);
            }
            else if (_Owner != null)
            {
                // The run waits for the owner's window; _IsRunScheduled stays set meanwhile, so
                // further requests add no more handlers.
                _Owner.HandleCreated += OnOwnerHandleCreated;
            }
        }

        private void OnOwnerHandleCreated(object sender, EventArgs e)
        {
            // The handler removes itself so a later window recreation does not queue another run.
            _Owner.HandleCreated -= OnOwnerHandleCreated;
            _Owner.BeginInvoke(new MethodInvoker(Run));
        }

        private void Run()
        {
            // Cleared first; requests made during the run are caught by the passes below or by the
            // check after them.
            _IsRunScheduled = false;
            // A disposed owner ends the run without raising anything; its request flags stay set.
            if (_Owner != null && _Owner.IsDisposed)
            {
                return;
            }
            _IsRunning = true;
            List<ArrangedElement> suspended = new List<ArrangedElement>();
            try
            {
                // Everything is suspended before any handler runs, so the containers lay out once
                // at the end rather than after each change.
                Suspend(suspended);
                // Updates may request further updates (new child panels): run until none is left.
                for (int pass = 0; pass < 10 && IsLayoutUpdatePending; pass++)
                {
                    // Ten passes at most: a handler that keeps requesting updates stops here, and
                    // the check after the finally block queues another run for what is left.
                    RunPending();
                }
            }
            finally
            {
                // Suspend lists parents' containers before their children's, so resuming in
                // reverse resumes the deepest first and the root's containers last.
                for (int i = suspended.Count - 1; i >= 0; i--)
                {
                    // Elements or controls disposed by a handler are skipped.
                    if (!suspended[i].IsDisposed && !suspended[i].Control.IsDisposed)
                    {
                        suspended[i].ResumeLayout(true);
                    }
                }
                _IsRunning = false;
            }
            // Requests made during the run, or left after ten passes, get a new run.
            if (IsLayoutUpdatePending)
            {
                ScheduleRun();
            }
        }

        private void Suspend(List<ArrangedElement> suspended)
        {
            if (IsContainer)
            {
                foreach (Control container in _Containers)
                {
                    ArrangedElement element = ArrangedElement.FromControl(container);
                    // The Contains check keeps an element shared by several controllers, as Clone
                    // produces, from being suspended twice, so each gets exactly one ResumeLayout.
                    if (element != null && !container.IsDisposed && !suspended.Contains(element))
                    {
                        element.SuspendLayout();
                        suspended.Add(element);
                    }
                }
            }
            foreach (ArrangedElement element in _SuspendedContainers)
            {
                if (!element.IsDisposed && !suspended.Contains(element))
                {
                    element.SuspendLayout();
                    suspended.Add(element);
                }
            }
            foreach (LayoutController child in _Children.ToArray())
            {
                child.Suspend(suspended);
            }
        }

        private void RunPending()
        {
            if (_IsLayoutUpdateRequested)
            {
                // The flag is cleared before raising, so a handler that requests again sets it
                // anew for the next pass.
                _IsLayoutUpdateRequested = false;
                EventHandler handler = PerformLayout;
                // With no handler, or a disposed owner, the request is dropped without raising
                // anything.
                if (handler != null && (_Owner == null || !_Owner.IsDisposed))
                {
                    handler(this, EventArgs.Empty);
                }
            }
            // A copy is walked because a handler may change the tree through SetParent, which
            // edits the child lists; parents run before their children.
            foreach (LayoutController child in _Children.ToArray())
            {
                child.RunPending();
            }
        }
    }
}
