/*
 * Contract for importing and exporting save state as JSON strings.
 */
namespace Subscription.Tools
{
    internal interface ISaveHandler
    {
        void ImportSaveJSON(string save);
        string ExportSaveJSON();
    }
}
