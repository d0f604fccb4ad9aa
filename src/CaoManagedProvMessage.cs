namespace CaoProv.PELVITIA.SYNOTO
{
    using System;
    using System.Runtime.InteropServices;
    using ORiN2.ManagedCaoProvBase;
    using C = CaoProv.PELVITIA.SYNOTO.Constants;

    /// <summary>
    /// Messageオブジェクトのメソッドやプロパティが格納されています。
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    [Guid("f2e9101e-6f60-49c6-a1ea-7130418db166")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CaoManagedProvMessage : CaoManagedProvMessageBase
    {
        #region フィールド

        /// <summary>
        /// メッセージ番号
        /// </summary>
        private int _number;

        /// <summary>
        /// メッセージに付加された付帯情報
        /// </summary>
        private object _value;

        /// <summary>
        /// メッセージが発生した日時
        /// </summary>
        private DateTime _datetime;

        /// <summary>
        /// メッセージ付帯情報
        /// </summary>
        private string _description;

        /// <summary>
        /// メッセージの送信元オブジェクト名
        /// </summary>
        private string _source;

        /// <summary>
        /// メッセージの送信先オブジェクト名
        /// </summary>
        private string _destination;

        #endregion

        #region コンストラクタ

        #region パターン１

        /// <summary>
        /// 新しい CaoManagedProvMessage クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="number">メッセージ番号</param>
        /// <param name="value">メッセージに付加された付帯情報</param>
        public CaoManagedProvMessage(int number, object value) : this(number, value, System.DateTime.Now, string.Empty, string.Empty, string.Empty)
        {
        }

        #endregion

        #region パターン２

        /// <summary>
        /// 新しい CaoManagedProvMessage クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="number">メッセージ番号</param>
        /// <param name="value">メッセージに付加された付帯情報</param>
        /// <param name="datetime">メッセージが発生した日時</param>
        public CaoManagedProvMessage(int number, object value, DateTime datetime) : this(number, value, datetime, string.Empty, string.Empty, string.Empty)
        {
        }

        #endregion

        #region パターン３

        /// <summary>
        /// 新しい CaoManagedProvMessage クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="number">メッセージ番号</param>
        /// <param name="value">メッセージに付加された付帯情報</param>
        /// <param name="datetime">メッセージが発生した日時</param>
        public CaoManagedProvMessage(int number, object value, DateTime datetime, string description)
            : this(number, value, datetime, description, string.Empty, string.Empty)
        {
        }

        #endregion

        #region パターン４

        /// <summary>
        /// 新しい CaoManagedProvMessage クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="number">メッセージ番号</param>
        /// <param name="value">メッセージに付加された付帯情報</param>
        /// <param name="datetime">メッセージが発生した日時</param>
        public CaoManagedProvMessage(int number, object value, DateTime datetime, string description, string source)
            : this(number, value, datetime, description, source, string.Empty)
        {
        }

        #endregion

        #region パターン５

        /// <summary>
        /// 新しい CaoManagedProvMessage クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="number">メッセージ番号</param>
        /// <param name="value">メッセージに付加された付帯情報</param>
        /// <param name="datetime">メッセージが発生した日時</param>
        public CaoManagedProvMessage(int number, object value, DateTime datetime, string description, string source, string destination)
        {
            //内部状態の設定
            this._number = number;
            // Value is stored as given, with no copy or type check, and may be null.
            this._value = value;
            // The shorter constructors pass DateTime.Now, so local time is recorded when the
            // message is built.
            this._datetime = datetime;
            // The shorter constructors fill the missing text fields with empty strings, not null;
            // only a direct call to this one can store null.
            this._description = description;
            this._source = source;
            this._destination = destination;
        }

        #endregion

        #endregion

        #region メソッド（ライフサイクルについて）

        /// <summary>
        /// マネージオブジェクトの後処理（リソースの解放処理）をする
        /// </summary>
        protected override void DisposeManagedObjects()
        {
            //何もしない：このクラスでは、Dispose処理が不要のため。
        }

        /// <summary>
        /// アンマネージオブジェクトの後処理（リソースの解放処理）をする
        /// </summary>
        protected override void DisposeUnmanagedObjects()
        {
            //何もしない：このクラスでは、Dispose処理が不要のため。
        }

        #endregion

        #region メソッド

        /// <summary>
        /// キュー内の全ての要素を削除し、プロパティの値を空文字列及び0で上書きする
        /// </summary>
        public override void Clear()
        {
            //何もしない：未実装
        }

        /// <summary>
        /// メッセージに付加して送信された情報のセットを行います
        /// </summary>
        public override void Reply(object vntData)
        {
            // Reply always throws, while Clear silently does nothing, so callers cannot treat the
            // two the same way.
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// メッセージが発生した日時を取得します。
        /// </summary>
        public override object DateTime
        {
            // The DateTime is boxed as object because the base property is typed object.
            get { return this._datetime; }
        }

        /// <summary>
        /// 格納されているメッセージ付帯情報を取得します。
        /// </summary>
        public override string Description
        {
            get { return this._description; }
        }

        /// <summary>
        /// 格納されている送信先オブジェクトの名称を取得します。
        /// </summary>
        public override string Destination
        {
            get { return this._destination; }
        }

        /// <summary>
        /// 格納されているメッセージ番号を取得します。
        /// </summary>
        public override int Number
        {
            get { return this._number; }
        }

        /// <summary>
        /// 格納されている送信元オブジェクトの名称を取得します。
        /// </summary>
        public override string Source
        {
            get { return this._source; }
        }

        /// <summary>
        /// メッセージに付加された付帯情報を取得します。
        /// </summary>
        public override object Value
        {
            get { return this._value; }
        }

        #endregion
    }
}
