/*
 * Describes a JSON registration whose text Content is filled when a value is written, with the
 * content type fixed to JSON.
 */
using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Models;
using CaoProv.PELVITIA.SYNOTO.Models.JSON;

namespace CaoProv.PELVITIA.SYNOTO.Models.JSON.EDGE
{
    internal class RegistJsonRequestModel : RegistDataBaseRequestModel
    {
        internal string Content { get; set; }
        internal override string ContentType
        {
            get { return Constants.ContentType.JSON; }
        }
    }
}
