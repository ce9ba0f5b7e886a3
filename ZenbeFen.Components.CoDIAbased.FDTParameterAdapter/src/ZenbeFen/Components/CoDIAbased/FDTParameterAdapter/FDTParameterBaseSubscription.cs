/*
 * Keeps, for each client connection, numbered subscriptions to FDT parameters and sends their
 * current values, read through FDTParameterDataAccess.Read, as notifications or publish responses.
 * A static table maps each adapter to every subscription server created for it, so a write
 * elsewhere can call the static Publish and reach them all. Subscription ids count up from 1 per
 * instance and are not reused, and unsubscribing only drops the entry.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  /// <summary>
  /// Subscription of FDT parameters: the subscribed values are published at once, and again on each
  /// Publish() (a write through the adapter's FDTParameterPort publishes each subscription of the adapter).
  /// </summary>
  public class FDTParameterBaseSubscription : IBaseSubscriptionServer
  {
    /// <summary>The subscribers of each adapter.</summary>
    private static readonly ConditionalWeakTable<FDTParameterAdapter, List<FDTParameterBaseSubscription>> _Subscribers =
      new ConditionalWeakTable<FDTParameterAdapter, List<FDTParameterBaseSubscription>>();

    private readonly IBaseSubscriptionClient _Client;
    private readonly FDTParameterAdapter _Main;
    /// <summary>
    /// Holds each subscription's references exactly as given, including ones that could not be read
    /// when subscribing.
    /// </summary>
    private readonly Dictionary<int, DataReference[]> _Subscriptions = new Dictionary<int, DataReference[]>();
    private int _LastSubscriptionId;

    public FDTParameterBaseSubscription(IBaseSubscriptionClient client, FDTParameterAdapter main)
    {
      _Client = client;
      _Main = main;
      // GetOrCreateValue creates the adapter's list for the first subscription server. The
      // ConditionalWeakTable keeps that list only while the adapter itself is alive.
      _Subscribers.GetOrCreateValue(main).Add(this);
    }

    /// <summary>Publishes the current values to every subscriber of the adapter.</summary>
    internal static void Publish(FDTParameterAdapter main)
    {
      List<FDTParameterBaseSubscription> subscribers;
      // Copying the list with ToArray means a subscription server constructed during a publish
      // does not alter the collection being enumerated.
      if (_Subscribers.TryGetValue(main, out subscribers)) foreach (FDTParameterBaseSubscription subscriber in subscribers.ToArray()) subscriber.Publish();
    }

    public void SubscribeRequest(int requestID, DataReference[] dataReferences)
    {
      List<int> found = new List<int>();
      foreach (DataReference reference in dataReferences)
      {
        CoDIAException error;
        FDTParameterDataAccess.Read(_Main, reference.DataObjectReference.Value, out error);
        // A reference counts as found only if its read succeeds. Success is reported only when all
        // references are found. For example, 3 references with 1 unknown gives an error plus the 2
        // found client references.
        if (error.IsSuccess()) found.Add(reference.ClientReference);
      }
      int subscriptionId = ++_LastSubscriptionId;
      // The subscription is stored even when some references are unknown, and those references are
      // skipped at every publish.
      _Subscriptions[subscriptionId] = dataReferences;
      _Client.SubscribeResponse(requestID, found.Count == dataReferences.Length ? CoDIAException.Success : new CoDIAException("Unknown FDT parameter"), found.ToArray(), subscriptionId);
      Publish(subscriptionId);
    }

    public void UnsubscribeRequest(int requestID, int subscriptionId)
    {
      _Client.UnsubscribeResponse(requestID, _Subscriptions.Remove(subscriptionId) ? CoDIAException.Success : new CoDIAException("Unknown subscription " + subscriptionId));
    }

    public void PublishRequest(int requestID, int subscriptionId)
    {
      if (!_Subscriptions.ContainsKey(subscriptionId))
      {
        _Client.PublishResponse(requestID, new CoDIAException("Unknown subscription " + subscriptionId), subscriptionId, new SubscriptionData[0]);
        return;
      }
      _Client.PublishResponse(requestID, CoDIAException.Success, subscriptionId, Values(subscriptionId));
    }

    /// <summary>Publishes the current values of every subscription.</summary>
    public void Publish()
    {
      foreach (int subscriptionId in new List<int>(_Subscriptions.Keys)) Publish(subscriptionId);
    }

    private void Publish(int subscriptionId)
    {
      _Client.PublishNotification(subscriptionId, Values(subscriptionId));
    }

    private SubscriptionData[] Values(int subscriptionId)
    {
      List<SubscriptionData> data = new List<SubscriptionData>();
      foreach (DataReference reference in _Subscriptions[subscriptionId])
      {
        CoDIAException error;
        CoDIAValue value = FDTParameterDataAccess.Read(_Main, reference.DataObjectReference.Value, out error);
        // Values that fail to read are left out, so a notification can carry fewer entries than
        // the subscription has references.
        if (error.IsSuccess()) data.Add(new SubscriptionData(value, reference.ClientReference, true, null));
      }
      return data.ToArray();
    }
  }
}
