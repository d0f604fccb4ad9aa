/*
 * Carries the resource path and filter for a data-lake delete request.
 */
namespace CaoProv.PELVITIA.SYNOTO.Models.DataLake
{
    internal class DeleteDataRequestModel : BaseRequestModel
    {
        internal string ResourcePath { get; set; }
        internal string Filter { get; set; }
    }
}
