using System;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.PELVITIA.SYNOTO.Variables.DataLake.RDB
{
    /// <summary>
    /// データ登録メソッドを実装するクラス。
    /// </summary>
    internal class RegistJsonVariable : BaseRegistDataVariable
    {
	    /// <summary>
	    /// CAOの変数にデータが書き込まれたときに呼ばれます。
	    /// Extensionは、変数データを構成または保存するのに使われます。
	    /// </summary>
	    public override object Value
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                // A null value converts to empty and is rejected, so nothing is sent.
                var content = Convert.ToString(value);
                if (string.IsNullOrEmpty(content))
                {
                    throw new InvalidOperationException();
                }
                this.RequestModel.Content = content;
                // An RDB REST manager selects the RDB data source segment for this registration.
                Manager.DataLake.ExecuteManagerBase.RegistJson(this.RequestModel, new Manager.DataLake.RDB.RestManager());
            }
        }
    }
}
