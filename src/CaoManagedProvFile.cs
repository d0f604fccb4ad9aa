/*
 * Supplies the file object for the managed CAO provider. Apart from the constructor, the two
 * disposal hooks, get_VariableNames, CreateFile and CreateVariable, every member throws
 * NotImplementedException with the shared message, and that includes FinalInitialize.
 * get_VariableNames reads the static system-variable map held by CaoManagedProvController and
 * returns only the names registered for the File parent kind. CreateFile and CreateVariable return
 * new CaoManagedProvFile and CaoManagedProvVariable instances without applying the requested name
 * or option to them.
 */
using ORiN2.ManagedCaoProvBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace CaoProv.PELVITIA.SYNOTO
{
    /// <summary>
    /// Serializable allows instances to be serialized, and ComVisible(false) keeps this class off
    /// direct COM exposure.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class CaoManagedProvFile : CaoManagedProvFileBase
    {
        /// <summary>
        /// CreateFile builds child files through this parameterless constructor, which sets no
        /// state.
        /// </summary>
        public CaoManagedProvFile()
        {
        }
        
        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            // This throws for any bstrName, bstrOption or parent, so no initialization takes place
            // here.
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        protected override void DisposeManagedObjects()
        {
        }

        protected override void DisposeUnmanagedObjects()
        {
        }

        /// <summary>
        /// オブジェクトの属性値
        /// </summary>
        public override int Attribute
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// ファイルのコピーを行います。
        /// </summary>
        /// <param name="bstrName">コピー先のパス</param>
        /// <param name="bstrOption">未指定にしてほしい</param>
        public override void Copy(string bstrName, string bstrOption)
        {
            // Copy rejects every destination, including a null or empty one, before any copy
            // happens.
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// ファイル作成時刻
        /// </summary>
        public override object DateCreated
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }


        /// <summary>
        /// 最終アクセス日時
        /// </summary>
        public override object DateLastAccessed
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// 最終更新
        /// </summary>
        public override object DateLastModified
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// ファイルを削除します。
        /// </summary>
        /// <param name="bstrOption">未指定にしてほしい</param>
        public override void Delete(string bstrOption)
        {
            // Delete throws whatever bstrOption holds, so nothing is removed.
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// LIB固有のExecuteメソッド（以下FinalExecuteとする）を作成する際に必要。
        /// Executeメソッドを受け取り、FinalExecuteメソッドに渡している
        /// </summary>
        /// <param name="bstrCommand"></param>
        /// <param name="vntParam"></param>
        /// <returns></returns>
        protected override object FinalExecute(string bstrCommand, object vntParam)
        {
            // Every bstrCommand, including null or empty, throws here, and vntParam is never
            // inspected.
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// オブジェクトに対応したヘルプの値。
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
            set
            {
                throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
            }
        }

        /// <summary>
        /// ファイルの移動を行います。
        /// </summary>
        /// <param name="bstrName">移動先のパスを指定</param>
        /// <param name="bstrOption">未指定にしてほしい</param>
        public override void Move(string bstrName, string bstrOption)
        {
            // Move throws before the destination is read, so both the source and the destination
            // stay as they were.
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// ファイルの作成ディレクトリ
        /// </summary>
        public override string Path
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// オブジェクトを実行します
        /// </summary>
        /// <param name="bstrOption">未指定にしてほしい</param>
        /// <returns>実行結果</returns>
        public override string Run(string bstrOption)
        {
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// ファイルの大きさ
        /// </summary>
        public override int Size
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// ファイル（オブジェクト）のタイプを取得します。
        /// </summary>
        public override string Type
        {
            get { throw new NotImplementedException(Constants.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// オブジェクトの値
        /// </summary>
        public override object Value
        {
            get
            {
                throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
            }
            set
            {
                throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
            }
        }

        /// <summary>
        /// 指定したフォルダ配下にあるファイルのリストを取得します。
        /// </summary>
        /// <param name="bstrOption">未指定にしてほしい</param>
        /// <returns>ディレクトリ配下のファイルのフルパス</returns>
        public override object get_FileNames(string bstrOption)
        {
            // No folder listing is produced, because the call throws for any bstrOption.
            throw new NotImplementedException(Constants.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// ファイルの変数を取得します
        /// </summary>
        /// <param name="bstrOption">未指定にしてほしい</param>
        /// <returns>ファイルのシステム変数名の配列</returns>
        public override object get_VariableNames(string bstrOption)
        {
            // The list is built afresh on each call, so entries added to the shared map appear on
            // the next call.
            List<string> list = new List<string>();
            // systemVariableMap is a static field of CaoManagedProvController that every object
            // shares. Only its keys are read here, and each key carries both a parent kind and a
            // name.
            foreach (var element in CaoManagedProvController.systemVariableMap.Keys)
            {
                // Keys registered for Controller, Task, Robot or Extension are skipped. If the map
                // has no File keys, the result is an empty array rather than null.
                if (element.ParentObject == ParentObjectType.File)
                {
                    // ファイルのシステム変数なら
                    list.Add(element.Name);
                }
            }
            // The string[] is returned as object. Its order follows the enumeration order of the
            // map's keys, and bstrOption has no effect on it.
            return list.ToArray();
        }

        /// <summary>
        /// name and option are ignored here, so the new file carries no state from this parent.
        /// </summary>
        protected override CaoManagedProvFileBase CreateFile(string name, string option)
        {
            // 存在しない子ファイル名が指定された場合に呼び出される
            return new CaoManagedProvFile();
        }

        /// <summary>
        /// Child variables are plain CaoManagedProvVariable instances. When such a variable's name
        /// begins with "@", its FinalInitialize checks the system-variable map, and a parent of
        /// this class resolves to the File kind in that check.
        /// </summary>
        protected override CaoManagedProvVariableBase CreateVariable(string name, string option)
        {
            return new CaoManagedProvVariable();
        }
    }
}
