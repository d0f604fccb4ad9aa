/*
 * Describes a CSV registration with nullable BodySkip and NumConv options, and fixes the content
 * type to CSV.
 */
using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Models;
using CaoProv.PELVITIA.SYNOTO.Models.JSON;

namespace CaoProv.PELVITIA.SYNOTO.Models.JSON.EDGE
{
    internal class RegistCsvRequestModel : RegistDataBaseRequestModel
    {
        internal int? BodySkip { get; set; }
        internal bool? NumConv { get; set; }
        internal string Content { get; set; }
        internal override string ContentType
        {
            get { return Constants.ContentType.CSV; }
        }
    }
}
