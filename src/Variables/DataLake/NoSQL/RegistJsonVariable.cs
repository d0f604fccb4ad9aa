using System;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.PELVITIA.SYNOTO.Variables.DataLake.NoSQL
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
                // A null value converts to empty and is rejected before any request is sent.
                var content = Convert.ToString(value);
                if (string.IsNullOrEmpty(content))
                {
                    throw new InvalidOperationException();
                }
                this.RequestModel.Content = content;
                // A NoSQL REST manager makes this registration target the NoSQL data source.
                Manager.DataLake.ExecuteManagerBase.RegistJson(this.RequestModel, new Manager.DataLake.NoSQL.RestManager());
            }
        }
    }
}
