using CaoProv.PELVITIA.SYNOTO;
using CaoProv.PELVITIA.SYNOTO.Models;
using CaoProv.PELVITIA.SYNOTO.Models.JSON;

namespace CaoProv.PELVITIA.SYNOTO.Models.JSON.Normal
{
    /// <summary>
    /// JSON registration model for the Normal API. Content is the JSON body text.
    /// </summary>
    internal class RegistJsonRequestModel : RegistDataBaseRequestModel
    {
        internal string Content { get; set; }          // JSONのコンテンツ
        internal override string ContentType
        {
            get { return Constants.ContentType.JSON; }
        }
    }
}
