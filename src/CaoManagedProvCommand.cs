/*
 * Supplies the command object for the ORiN2 managed CAO provider by overriding the
 * CaoManagedProvCommandBase hooks. FinalInitialize and both disposal hooks have empty bodies, so
 * creating and releasing a command completes without allocating or freeing anything. Every
 * property accessor and method below, including Execute and Cancel, throws NotImplementedException
 * with the shared Constants.ErrorMessage.NotImplemented text. As a result, no command state,
 * parameter or timeout is ever stored on an instance.
 */
using System;
using ORiN2.ManagedCaoProvBase;
using System.Runtime.InteropServices;

namespace CaoProv.PELVITIA.SYNOTO
{
    /// <summary>
    /// Serializable lets the runtime serialize instances. ComVisible(false) keeps the type from
    /// being exposed to COM directly, so the base framework is what presents it to callers.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class CaoManagedProvCommand : CaoManagedProvCommandBase
    {
        /// <summary>
        /// LIB的な初期化工程
        /// </summary>
        /// <param name="bstrName">Name プロパティに設定された値</param>
        /// <param name="bstrOption">Option プロパティに設定された値</param>
        /// <param name="parent">オブジェクトの親。本オブジェクトが const CaoController として生成された場合は null</param>
        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
        }

        /// <summary>
        /// 管理対象リソースを開放します。
        /// </summary>
        protected override void DisposeManagedObjects()
        {
        }

        /// <summary>
        /// 非管理対象リソースを開放します。
        /// </summary>
        protected override void DisposeUnmanagedObjects()
        {
        }

        /// <summary>
        /// オブジェクトの属性値
        /// </summary>
        public override int Attribute
        {
            // Attribute has no backing value, so even a read throws instead of returning a default
            // such as 0.
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// キャンセル
        /// </summary>
        public override void Cancel()
        {
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// 実行
        /// </summary>
        /// <param name="lOption">事実上の未実装</param>
        /// <returns>実行結果</returns>
        public override object Execute(int lOption)
        {
            // lOption is never read and the call throws before doing any work, so a caller never
            // receives a result object.
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// オブジェクトに対応したヘルプの値。
        /// 実装予定なし
        /// </summary>
        public override string Help
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// オブジェクトの名前
        /// </summary>
        public override object ID
        {
            get
            {
                throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
            }
            // The setter throws as well, so assigning an ID is rejected in the same way as reading
            // it.
            set
            {
                throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
            }
        }

        /// <summary>
        /// コマンドパラメータを取得、または、設定します。
        /// オブジェクトの実行に必要なパラメータを設定する必要があります。
        /// Executeに渡す引数がControllerに依らず固定の場合以外で使用されるのでいらない模様
        /// </summary>
        public override object Parameters
        {
            get
            {
                throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
            }
            // A set throws before the value is kept, so nothing assigned here is available to a
            // later Execute.
            set
            {
                throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
            }
        }

        /// <summary>
        /// コマンドの状態
        /// </summary>
        public override int State
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// タイムアウト時間
        /// </summary>
        public override int Timeout
        {
            get
            {
                throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
            }
            // Timeout can be neither changed nor read, because this setter throws before it uses
            // value.
            set
            {
                throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
            }
        }
    }
}
