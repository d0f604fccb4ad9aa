namespace CaoProv.PELVITIA.SYNOTO.Extensions
{
    using System.Collections.Generic;
    using B = ORiN2.ManagedCaoProvBase;

    using MDL = Models;

    /// <summary>
    /// IExtension interface
    /// </summary>
    internal interface IExtension
    {
        #region メソッド

        /// <summary>
        /// 引数で指定される拡張コマンドを引数付きで実行し、結果を返します
        /// </summary>
        /// <param name="command">拡張コマンド</param>
        /// <param name="param">拡張コマンドで使用する引数</param>
        /// <returns>
        /// 拡張コマンドの実行結果
        /// </returns>
        /// <remarks>Controller.Executeメソッド等から呼ばれることを想定しています。<br/>
        /// 戻り値は文字列化して使用することは確定しています。<br/>
        /// Controller.Executeメソッドを呼ばれた場合、<br/>
        /// ExecuteメソッドからこのExecuteメソッドは呼ばれる。<br/>
        /// </remarks>
        object Execute(string command, object param);

        /// <summary>
        /// 有効な変数名称を集めた配列をVariant形式で返す
        /// </summary>
        /// <param name="option">オプション</param>
        /// <returns>変数名称を集めた配列をVariant形式</returns>
        /// <remarks>Controller.get_VariableNamesメソッド等から呼ばれることを想定しています。<br/>
        /// 戻り値はArray型にすれば、オブジェクト型でよし。<br/>
        /// </remarks>
        object GetVariableNames(string option);

        /// <summary>
        /// 変数の基本クラスのインスタンスをバックエンドで作成して返します。
        /// </summary>
        /// <param name="name">変数名称</param>
        /// <param name="option">オプション</param>
        /// <returns>変数の基本クラスのインスタンス</returns>
        /// <remarks>Controller.Createメソッド等から呼ばれることを想定しています。<br/>
        /// 変数を新規に作成したときに、変数の派生クラスのインスタンスを作成する際、内部的に呼び出します。<br/>
        /// ユーザが直接呼び出すことは想定されていません。
        /// </remarks>
        B.CaoManagedProvVariableBase CreateVariable(string name, string option);

        /// <summary>
        /// 共通のリクエストパラメータを設定します
        /// </summary>
        /// <param name="model">リクエストモデルのインスタンス</param>
        /// <exception cref="ArgumentNullException">
        /// 引数がnullの場合にスローされます。
        /// </exception>
        /// <exception cref="ArgumentException">
        /// システム変数Host名が未設定の場合にスローされます。<br />
        /// システム変数AccessCode名が未設定の場合にスローされます。<br />
        /// </exception>
        void SetBaseRequestParam(MDL.BaseRequestModelCore model);

        /// <summary>
        /// 対応するシステム変数の情報。
        /// </summary>
        Dictionary<SystemVariableInfo, SystemVariableInfo> SystemVariableMap { get; }

        #endregion
    }
}
