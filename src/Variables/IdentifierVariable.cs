using System;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.PELVITIA.SYNOTO.Variables
{
    /// <summary>
    /// コネクションまたは操作要求を開始するために、
    /// 外部要求だと特定する文字列を含むプロパティを提供します。
    /// </summary>
    internal class IdentifierVariable : CaoManagedProvVariable
    {
        /// <summary>
        /// Variableの初期化時に呼ばれます。
        /// </summary>
        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            base.FinalInitialize(bstrName, bstrOption, parent);
        }

        /// <summary>
	    /// CAOの変数にデータが書き込まれたときに呼ばれます。
	    /// Extensionは、変数データを構成または保存するのに使われます。
	    /// </summary>
	    public override object Value
	    {
	        get
	        {
                // The ID is kept on the parent extension, so a variable attached to any other kind
                // of parent cannot read it.
                if (this.Parent is CaoManagedProvExtension)
                {
                    return (this.Parent as CaoManagedProvExtension).ID;
                }
                throw new InvalidOperationException();
	        }
	        set
	        {
	            // Writes are stored on the parent extension and are visible to every
	            // IdentifierVariable under it.
	            if (this.Parent is CaoManagedProvExtension)
                {
                    (this.Parent as CaoManagedProvExtension).ID = value;
                    return;
                }
                throw new InvalidOperationException();
	        }
	    }
   }
}
