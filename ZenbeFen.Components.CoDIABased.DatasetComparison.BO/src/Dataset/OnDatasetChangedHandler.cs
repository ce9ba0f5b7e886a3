/*
 * Callback signature taking a sender, a framework publishing reason and an untyped argument.
 */
using CoDIA.Frameworks.BasicDataObjects.Framework;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Dataset
{
  internal delegate void OnDatasetChangedHandler(object sender, IBasicPublishingReasons reason, object argument);
}
