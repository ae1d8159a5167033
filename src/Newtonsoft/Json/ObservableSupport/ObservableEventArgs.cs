/*
 * Event data of the change notifications above: the new item being added, the kind of collection
 * change, and the name of the property about to change.
 */
using System;

namespace Newtonsoft.Json.ObservableSupport
{
    public class AddingNewEventArgs : EventArgs
    {
        public object NewObject { get; set; }
    }

    public class NotifyCollectionChangedEventArgs : EventArgs
    {
        public NotifyCollectionChangedAction Action { get; set; }
    }

    public class PropertyChangingEventArgs : EventArgs
    {
        public string PropertyName { get; set; }
    }
}
