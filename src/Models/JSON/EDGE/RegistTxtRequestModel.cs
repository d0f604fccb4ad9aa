/*
 * Describes a plain-text registration with string Content, and fixes the content type to text.
 */
using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Models;
using CaoProv.PELVITIA.SYNOTO.Models.JSON;

namespace CaoProv.PELVITIA.SYNOTO.Models.JSON.EDGE
{
    internal class RegistTxtRequestModel : RegistDataBaseRequestModel
    {
        internal string Content { get; set; }
        internal override string ContentType
        {
            get { return Constants.ContentType.TXT; }
        }
    }
}
