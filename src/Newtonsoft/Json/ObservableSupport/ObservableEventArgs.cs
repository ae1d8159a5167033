/*
 * Event data of the change notifications above; nothing reads a member of them.
 */
using System;

namespace Newtonsoft.Json.ObservableSupport
{
    public class AddingNewEventArgs : EventArgs { }

    public class NotifyCollectionChangedEventArgs : EventArgs { }

    public class PropertyChangingEventArgs : EventArgs { }
}
