/*
 * Supplies the shared skeleton of the extension implementations: the constructor builds the
 * variable name table and parses the option string through abstract hooks that subclasses fill in.
 * GetVariableNames reads that table. CreateVariable turns a variable name or option into an
 * upper-cased command, which the subclass maps to a variable object. These hooks are called from
 * this constructor, so they run before any subclass constructor body. Values that a subclass sets
 * in its own constructor are therefore not yet present during option parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ORiN2.ManagedCaoProvBase;
using CaoProv.PELVITIA.SYNOTO.Models;

namespace CaoProv.PELVITIA.SYNOTO.Extensions
{
    internal abstract class ExtensionBase : IExtension
    {
        /// <summary>
        /// オプションで指定するAPIのバージョンを表す文字列
        /// </summary>
        public string APIVersion { get; protected set; }

        /// <summary>
        /// オプションで指定するテナントIDを表す文字列
        /// </summary>
        public string TenantID { get; protected set; }

        /// <summary>
        /// 各SoTの標準系変数を管理をするディクショナリ
        /// </summary>
        public Dictionary<SystemVariableInfo, SystemVariableInfo> SystemVariableMap { get { return _systemVariableMap; } protected set { _systemVariableMap = value; } }
        /// <summary>
        /// 親クラスを表すフィールド
        /// </summary>
        protected CaoManagedProvBase _parent;
        /// <summary>
        /// SoT作成標準系変数を管理をするディクショナリ
        /// </summary>
        protected Dictionary<SystemVariableInfo, SystemVariableInfo> _systemVariableMap;

        /// <summary>
        /// コンストラクタ（異常はスロー）
        /// オプション文字列で指定する書式、初期値に関しては別途取り決めあり
        /// </summary>
        /// <param name="option">オプション文字列</param>
        /// <param name="parent">親クラスへの参照</param>
        public ExtensionBase(string option, CaoManagedProvBase parent)
        {
            // The map field has no initializer, so during construction this check leads into the
            // subclass's table setup before anything else runs.
            if (this.SystemVariableMap == null)
            {
                this.InitializeSystemVariableMap();
            }
            this._parent = parent;

            // Runs after _parent is stored; an ArgumentException from the subclass parser aborts
            // construction of the extension.
            this.AnalyzeOptionString(option);
        }

        /// <summary>
        /// 処理の実行
        /// </summary>
        /// <param name="command">コマンド文字列</param>
        /// <param name="param">引数オブジェクト</param>
        /// <returns>必要なら結果が返る。不要ならnull</returns>
        public abstract object Execute(string command, object param);

        /// <summary>
        /// 要求モデルに共通のパラメータを設定する
        /// </summary>
        /// <param name="model">要求モデル</param>
        public abstract void SetBaseRequestParam(BaseRequestModelCore model);

        /// <summary>
        /// 操作変数名を含んだ全操作変数名の列挙
        /// </summary>
        /// <param name="option">オプション文字列</param>
        /// <returns>操作変数名列</returns>
        public object GetVariableNames(string option)
        {
            // The option argument is not consulted; only entries whose parent type is Extension
            // are returned, as an array of their Name values.
            return SystemVariableMap.Keys
                .Where(w => w.ParentObject == ParentObjectType.Extension)
                .Select(w => w.Name)
                .ToArray();
        }

        /// <summary>
        /// 操作変数の生成
        /// </summary>
        /// <param name="name">操作変数名</param>
        /// <param name="option">オプション文字列</param>
        /// <returns></returns>
        public CaoManagedProvVariableBase CreateVariable(string name, string option)
        {
            if (!string.IsNullOrEmpty(name))
            {
                string strName;
                // A leading @ marks a direct command name, so "@abc" becomes "ABC".
                if (name.StartsWith("@"))
                {
                    strName = name.Remove(0, 1).ToUpper();
                }
                else
                {
                    // Without the prefix the name itself is not used, and the command must come
                    // from the option's Command key, which must also start with @.
                    ORiN2.CAO.Provider.Utility.OptionStringParser parser = new ORiN2.CAO.Provider.Utility.OptionStringParser(option);
                    string cmd = parser[Constants.OptionKey.Variable.Command];
                    if (string.IsNullOrEmpty(cmd) || !cmd.StartsWith("@"))
                    {
                        throw new ArgumentException();
                    }
                    strName = cmd.Remove(0, 1).ToUpper();
                }
                return CreateCommandVariable(strName);
            }

            // A null or empty name ends here, whatever the option string holds.
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// オプション文字列を解析
        /// </summary>
        /// <param name="option">オプション文字列</param>
        protected abstract void AnalyzeOptionString(string option);

        /// <summary>
        /// SoT作成標準系変数のディクショナリオブジェクトを初期化する。
        /// </summary>
        protected abstract void InitializeSystemVariableMap();

        /// <summary>
        /// コマンド文字列からコマンドの変数オブジェクトを作成する
        /// </summary>
        /// <param name="command">コマンド文字列</param>
        /// <returns>コマンドの変数オブジェクト</returns>
        protected abstract CaoManagedProvVariable CreateCommandVariable(string command);
    }
}
