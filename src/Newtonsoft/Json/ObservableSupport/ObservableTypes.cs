/*
 * Change notification types for the serializer: event interfaces, the delegate shapes their
 * handlers must match, and the kinds of collection change.
 */
namespace Newtonsoft.Json.ObservableSupport
{
    public delegate void AddingNewEventHandler( object sender, AddingNewEventArgs e );

    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }

    public interface INotifyPropertyChanging
    {
        event PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>
    /// Add is 0, so an unset action reads as Add.
    /// </summary>
    public enum NotifyCollectionChangedAction
    {
        Add,
        Remove,
        Replace,
        Move,
        Reset
    }

    public delegate void NotifyCollectionChangedEventHandler( object sender, NotifyCollectionChangedEventArgs e );

    public delegate void PropertyChangingEventHandler( object sender, PropertyChangingEventArgs e );
}
