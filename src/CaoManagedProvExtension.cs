/*
 * Acts as the provider extension object that picks one concrete implementation from the option
 * string and forwards calls to it. FinalInitialize first parses the API type key, then builds the
 * matching IExtension and passes it the same option string and parent, so the chosen
 * implementation reads its own keys from that string. FinalExecute, get_VariableNames and
 * CreateVariable each delegate to that instance. Each of them throws NullReferenceException if the
 * instance has not been built yet, so FinalInitialize must run before them. Attribute and Help
 * throw NotImplementedException, while ID stores and returns whatever object is assigned to it.
 */
using System;
using System.Runtime.InteropServices;
using ORiN2.ManagedCaoProvBase;
using ORiN2.CAO.Provider.Utility;
using CaoProv.PELVITIA.SYNOTO.Extensions;

namespace CaoProv.PELVITIA.SYNOTO
{
    [Serializable]
    [ComVisible(false)]
    public class CaoManagedProvExtension : CaoManagedProvExtensionBase
    {
        /// <summary>
        /// 拡張のインスタンス
        /// </summary>
        internal IExtension Extension { get; private set; }

        // オプションで指定する拡張の種類。初期値はJSON
        private APIType _apiType = APIType.JSON;
        // @IDで返却するオブジェクト
        private object _id = 0;

        /// <summary>
        /// 既定のコンストラクタ
        /// </summary>
        /// <remarks>
        /// インスタンス化用の既定のコンストラクタです。
        /// </remarks>
        public CaoManagedProvExtension()
        {
        }

        /// <summary>
        /// 初期化関数
        /// </summary>
        /// <param name="bstrName">Implementationブロックの"NAME"属性値が渡されてきます。</param>
        /// <param name="bstrOption">Implementationブロックの"OPT"属性値が渡されてきます。</param>
        /// <param name="parent">親インスタンスです。または'null'が渡されてきます。</param>
        /// <remarks>
        /// 初期化用のメソッドです。
        /// </remarks>
        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            // Parsing comes before any extension is built, so a missing or non-integer API type
            // key raises ArgumentException and leaves Extension null.
            this.AnalyzeOptionString(bstrOption);

            // When an extension already exists, a repeated call still re-parses the option string
            // but keeps the existing instance instead of replacing it.
            if (this.Extension == null)
            {
                // The parsed integer is cast straight to APIType with no range check, so a value
                // that matches none of these five cases ends in the default branch.
                switch (_apiType)
                {
                    case APIType.CSV:
                        this.Extension = new Extensions.CSV.Extension(bstrOption, parent);
                        break;
                    case APIType.JSON:
                        this.Extension = new Extensions.JSON.Normal.Extension(bstrOption, parent);
                        break;
                    case APIType.DataLake_NoSQL:
                        this.Extension = new Extensions.DataLake.NoSQL.Extension(bstrOption, parent);
                        break;
                    case APIType.DataLake_RDB:
                        this.Extension = new Extensions.DataLake.RDB.Extension(bstrOption, parent);
                        break;
                    case APIType.JSON_EDGE:
                        this.Extension = new Extensions.JSON.EDGE.Extension(bstrOption, parent);
                        break;
                    default:
                        // Reached for an unmatched API type; no extension is assigned, so later
                        // delegated calls throw NullReferenceException.
                        throw new ArgumentException();
                }
            }
        }

        /// <summary>
        /// 管理対象オブジェクトのリソースを解放します。
        /// </summary>
        /// <remarks>
        /// 拡張自身のDisposeメソッドなどから呼び出される管理されたメモリオブジェクトを
        /// 解放するメソッドです。
        /// </remarks>
        protected override void DisposeManagedObjects()
        {
            //利用した資源がマネージドであれば解放する。
        }

        /// <summary>
        /// 非管理対象オブジェクトのリソースを解放します。
        /// </summary>
        /// <remarks>
        /// 拡張自身のDisposeメソッドなどから呼び出される管理されていないメモリオブジェクトを
        /// 解放するメソッドです。
        /// </remarks>
        protected override void DisposeUnmanagedObjects()
        {
            //利用した資源がアンマネージドであれば解放する。
        }

        /// <summary>
        /// 拡張の属性の取得プロパティです。
        /// </summary>
        /// <value>拡張の属性情報</value>
        /// <remarks>
        /// 詳細は、『リファレンスマニュアル』の『操作手順 3.5.CAO拡張の属性値の定義』を参照してください。
        /// </remarks>
        public override int Attribute
        {
            // Reading this property always throws, so callers that query the attribute get
            // NotImplementedException.
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <param name="bstrCommand">コマンド文字列</param>
        /// <param name="vntParam">引数。実行するコマンドにより意味が異なります。</param>
        /// <returns>コマンドにより異なります。コマンドにより戻り値がない場合もあります。</returns>
        /// <remarks>
        /// このメソッドは拡張をスクリプトから実行するための機能を提供します。
        /// コマンドによってそれぞれ引数、戻り値などが異なります。
        /// 詳細は、『機能仕様書』を参照してください。
        /// </remarks>
        protected override object FinalExecute(string bstrCommand, object vntParam)
        {
            if (this.Extension == null)
            {
                // Thrown when FinalInitialize has not created an extension, for example because
                // option parsing threw.
                throw new NullReferenceException();
            }

            // Command names and argument layouts are interpreted entirely by the chosen extension,
            // and its return value is passed back unchanged.
            return this.Extension.Execute(bstrCommand, vntParam);
        }

        /// <summary>
        /// コマンドに関する詳細情報取得プロパティです。
        /// </summary>
        /// <value>詳細情報を返します。</value>
        /// <remarks>
        /// コマンドに関する詳細情報が必要な場合に使用してください。
        /// 詳細は、『機能仕様書』を参照してください。
        /// </remarks>
        public override string Help
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// 拡張名取得プロパティです。
        /// </summary>
        /// <value>'@ID'で返却するオブジェクト。</value>
        public override object ID
        {
            get{ return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// 操作変数の情報取得用メソッドです。
        /// </summary>
        /// <param name="bstrOption">要求したい操作変数情報の情報を含んだオプション文字列。</param>
        /// <returns>操作変数名情報。</returns>
        /// <remarks>
        /// 拡張ドライバが提供する操作変数で公開している
        /// 公開している操作変数名全て又は、オプション文字列で指定した
        /// 条件に合致する情報を返却する必要があります。
        /// 依存オプションの有無で処理が異なることに注意してください。
        /// </remarks>
        public override object get_VariableNames(string bstrOption)
        {
            if (this.Extension == null)
            {
                throw new NullReferenceException();
            }

            // ExtensionBase ignores this option string and returns the names registered for the
            // extension object.
            return this.Extension.GetVariableNames(bstrOption);
        }

        /// <summary>
        /// 操作変数作成用メソッド
        /// </summary>
        /// <param name="name">操作変数名</param>
        /// <param name="option">オプション文字列</param>
        /// <returns>操作変数インスタンス</returns>
        protected override CaoManagedProvVariableBase CreateVariable(string name, string option)
        {
            if (this.Extension == null)
            {
                throw new NullReferenceException();
            }

            // Both the name and the option string are passed on, because the extension takes the
            // command from the option when the name lacks an @ prefix.
            return this.Extension.CreateVariable(name, option);
        }

        /// <summary>
        /// オプション文字列の解析
        /// </summary>
        /// <param name="optStr"></param>
        private void AnalyzeOptionString(string optStr)
        {
            // 拡張の種類オプション
            OptionStringParser parser = new OptionStringParser(optStr);
            // Only this key is read here; the extension parses the other keys from the same string
            // with its own parser.
            string tmpAPIType = parser[Constants.OptionKey.Extension.APIType];

            // 値チェック
            int valueAPIType;
            // Empty, whitespace or non-integer text such as "json" fails here, while a text like
            // "3" passes and is cast without checking it against APIType.
            if (string.IsNullOrWhiteSpace(tmpAPIType) || !int.TryParse(tmpAPIType, out valueAPIType))
            {
                throw new ArgumentException();
            }
            this._apiType = (APIType)valueAPIType;
        }
    }
}
