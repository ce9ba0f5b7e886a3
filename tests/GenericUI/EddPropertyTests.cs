/*
 * Checks how EDD entities and their property objects pass observer values on. When an observer
 * raises ValueChanged, the owning entity takes the value and raises its own change event with
 * itself as sender. An entity initialized with a bridge asks the bridge's observer manager for one
 * observer per property type, and after Dispose it ignores and releases them. Property objects
 * raise change events only for values that differ. Small test types provide the observers, a
 * method entity with empty members, and a bridge that is its own observer manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CoDIA.Infrastructure.Localization;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Presentation;

namespace dTRANS_T07.Tests.GenericUI
{
    /// <summary>Observer values reach the observable properties of EDD entities (001 EddEntities).</summary>
    public class EddPropertyTests
    {
        /// <summary>
        /// Keeps the last value and raises ValueChanged on every Change, even for an equal value,
        /// so any filtering the tests see comes from the properties.
        /// </summary>
        private class Observer<T> : IObserver
        {
            public T Value { get; private set; }
            public bool IsDisposed { get { return false; } }
            public event EventHandler ValueChanged;

            public void Change(T value)
            {
                Value = value;
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The marker interface decides which property of an entity the observer feeds.
        /// </summary>
        private sealed class LabelObserver : Observer<string>, IEddLabelObserver { }
        private sealed class ValidityObserver : Observer<bool>, IEddValidityObserver { }
        private sealed class MenuItemsObserver : Observer<IEddMenuItem[]>, IEddMenuItemsObserver { }

        /// <summary>
        /// A concrete method entity whose execute, enter and leave members do nothing, so only the
        /// behaviour of the base class is tested.
        /// </summary>
        private sealed class Method : EddMethodBase
        {
            public Method() : base(new EddEntityRef("reset", EddEntityType.EddMethod), 0, null) { }
            public override void Execute() { }
            public override void Enter() { }
            public override void Leave() { }
        }

        /// <summary>The bridge's observer manager as an entity meets it: one observer per property type.</summary>
        private sealed class Bridge : IDtmBridge, IObserverManager
        {
            /// <summary>
            /// Only label and validity observers exist; for any other observer type CreateObserver
            /// returns null, so the entity gets no observer of that type.
            /// </summary>
            public readonly Dictionary<Type, IObserver> Observers = new Dictionary<Type, IObserver>
            {
                { typeof(IEddLabelObserver), new LabelObserver() },
                { typeof(IEddValidityObserver), new ValidityObserver() },
            };

            public IObserver CreateObserver(IEddEntity entity, Type observerType)
            {
                IObserver observer;
                return Observers.TryGetValue(observerType, out observer) ? observer : null;
            }

            /// <summary>
            /// These bridge members return null or fixed flags.
            /// </summary>
            public ISynchronizeInvoke GetObserverUpdatesConsumerSynchronizingObject() { return null; }
            /// <summary>
            /// The bridge is its own observer manager, so the entity's requests reach
            /// CreateObserver above.
            /// </summary>
            public IObserverManager ObserverManager { get { return this; } }
            public bool IsDisposed { get { return false; } }
            public bool IsInitialized { get { return true; } }
            public bool PrivateDialogsAllowed { get { return false; } }
            public IGuiConfiguration GuiConfiguration { get { return null; } }
            public IResourceManager ResourceManager { get { return null; } }
            public IDtmUserInterface DtmUserInterface { get { return null; } }
            public IGuiControlFactory GuiControlFactory { get { return null; } }
            public IDtmInfo DtmInfo { get { return null; } }
            public IDtmCommandFactory DtmCommandFactory { get { return null; } }
            public IEddCommandFactory EddCommandFactory { get { return null; } }
            public IDtmFunction DtmFunction(string functionId) { return null; }
        }

        [Fact]
        public void AnObserversChangeIsRaisedByTheOwnerEntity()
        {
            Method method = new Method();
            LabelObserver observer = new LabelObserver();
            // Sets the observer directly, without a bridge.
            method.LabelObserver = observer;
            object sender = null;
            // Captures the sender to check that the event comes from the entity, not from the
            // observer.
            method.LabelChanged += (s, e) => sender = s;

            observer.Change("Reset");

            Assert.Same(method, sender);
            Assert.Equal("Reset", method.Label);
        }

        [Fact]
        public void AnInitializedEntityTakesItsObserversFromTheBridgeUntilDisposed()
        {
            Bridge bridge = new Bridge();
            Method method = new Method();
            // Initialize fetches the observers from the bridge; the handlers are added afterwards,
            // so only later changes are recorded.
            method.Initialize(bridge);
            List<string> changes = new List<string>();
            method.LabelChanged += (s, e) => changes.Add("label " + method.Label);
            method.ValidityChanged += (s, e) => changes.Add("validity " + method.Validity);

            ((ValidityObserver)bridge.Observers[typeof(IEddValidityObserver)]).Change(false);
            ((LabelObserver)bridge.Observers[typeof(IEddLabelObserver)]).Change("Reset");
            // After Dispose the "Gone" change must raise nothing, and the label observer is
            // released.
            method.Dispose();
            ((LabelObserver)bridge.Observers[typeof(IEddLabelObserver)]).Change("Gone");

            // Events come in the order of the Change calls: validity first, then label.
            Assert.Equal(new[] { "validity False", "label Reset" }, changes);
            Assert.Null(method.LabelObserver);
        }

        [Fact]
        public void PropertiesRaiseOnlyRealChanges()
        {
            // Every event raised by either property must carry this owner as its sender.
            object owner = new object();
            List<object> senders = new List<object>();

            EddLabelProperty label = new EddLabelProperty(owner);
            label.LabelChanged += (s, e) => senders.Add(s);
            label.Label = "Level";
            label.Label = "Level:";
            Assert.Equal("Level:", label.Label);

            EddMenuItemsProperty menu = new EddMenuItemsProperty(owner);
            MenuItemsObserver observer = new MenuItemsObserver();
            menu.MenuItemsObserver = observer;
            menu.MenuItemsChanged += (s, e) => senders.Add(s);
            observer.Change(new IEddMenuItem[] { new EddSeparatorMenuItem(), new EddEntityMenuItem(new EddEntityRef("a", EddEntityType.Var), 0) });
            // This array repeats the contents of the first in new objects.
            observer.Change(new IEddMenuItem[] { new EddSeparatorMenuItem(), new EddEntityMenuItem(new EddEntityRef("a", EddEntityType.Var), 0) });
            observer.Change(new IEddMenuItem[] { new EddSeparatorMenuItem(), new EddEntityMenuItem(new EddEntityRef("b", EddEntityType.Var), 0) });
            // Setting null leaves MenuItems empty rather than null, as the last assertion checks.
            observer.Change(null);

            // Counts the events of both properties together: the two label assignments and the
            // four menu-item changes.
            Assert.Equal(4, senders.Count);
            Assert.All(senders, s => Assert.Same(owner, s));
            Assert.Empty(menu.MenuItems);
        }
    }
}
