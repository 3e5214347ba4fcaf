/*
 * Declares the callback signature for events raised per scanned entry.
 */
namespace mcat
{
    public delegate void EntryScannedHandler(object sender, EntryScannedEventArgs e);
}
