/*
 * Exposes a robot object that supports almost none of its operations: nearly every member, the
 * initialization hook and the property getters included, throws NotImplementedException with the
 * shared NotImplemented message. Two members do work. get_VariableNames lists the robot-level
 * system variable names from the controller's shared map. CreateVariable hands out a plain
 * variable object. The class has no fields, so no state is kept between calls.
 */
namespace CaoProv.PELVITIA.SYNOTO
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using B = ORiN2.ManagedCaoProvBase;
    using C = CaoProv.PELVITIA.SYNOTO.Constants;

    /// <summary>
    /// Robotオブジェクトのメソッドやプロパティが格納されています。
    /// （現時点ではロボットオブジェクト未対応のため、未実装です。）
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class CaoManagedProvRobot : B.CaoManagedProvRobotBase
    {
        #region コンストラクタ

        /// <summary>
        /// Takes no arguments and sets no state, because the class declares no fields of its own.
        /// </summary>
        public CaoManagedProvRobot()
        {
        }

        #endregion

        #region メソッド（ライフサイクルについて）

        /// <summary>
        /// 各オブジェクトの派生クラス固有の後処理を行う
        /// </summary>
        protected override void FinalInitialize(string bstrName, string bstrOption, B.CaoManagedProvBase parent)
        {
            // Any call to this derived-class setup hook throws, so the robot object cannot finish
            // its own initialization step.
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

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
        /// 指定した軸の加速度を変更します
        /// </summary>
        public override void Accelerate(int lAxis, float fAccel, float fDecel)
        {
            // Motion members such as this one, Drive, Move, Rotate, Speed and GoHome, do not reach
            // any device. Each throws at once, before it reads its arguments.
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// オブジェクトの属性を取得します
        /// </summary>
        public override int Attribute
        {
            // Property getters throw too, so even reading Attribute, Help or ID raises
            // NotImplementedException instead of returning a default value.
            get { throw new NotImplementedException(C.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// 他のRobotオブジェクトへ切り替えます
        /// </summary>
        public override void Change(string bstrName)
        {
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// 把持動作を実行します
        /// </summary>
        public override void Chuck(string bstrOption)
        {
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// 指定した軸を相対移動させます
        /// </summary>
        public override void Drive(int lNo, float fMov, string bstrOpt)
        {
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// ロボットに個別に割り当てられた拡張コマンドを実行し、必要に応じて結果を返します
        /// </summary>
        protected override object FinalExecute(string bstrCommand, object vntParam)
        {
            // Extended commands are not dispatched anywhere. Every command string, null or empty
            // included, ends in the same exception.
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// 指定した軸を原点位置までの移動を実行します
        /// </summary>
        public override void GoHome()
        {
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// ロボットの移動や把持などを中断します
        /// </summary>
        public override void Halt(string bstrOption)
        {
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// 対象オブジェクトのiRCへルプファイルに記述されているヘルプ文字列を取得します
        /// </summary>
        public override string Help
        {
            get { throw new NotImplementedException(C.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// 把持済みの対象物体を一時解放する
        /// </summary>
        public override void Hold(string bstrOption)
        {
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// オブジェクトに関連づけられたIDを取得/設定します
        /// </summary>
        public override object ID
        {
            get { throw new NotImplementedException(C.ErrorMessage.NotImplemented); }
            // The ID setter throws as well, so an assigned ID is never stored.
            set { throw new NotImplementedException(C.ErrorMessage.NotImplemented); }
        }

        /// <summary>
        /// ロボットを移動させます
        /// </summary>
        public override void Move(int lComp, object vntPose, string bstrOpt)
        {
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// ロボットを相対的に回転させます
        /// </summary>
        public override void Rotate(object vntRotSuf, float fDeg, object vntPivot, string bstrOpt)
        {
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// 指定した軸の速度を変更します
        /// </summary>
        public override void Speed(int lAxis, float fSpeed)
        {
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// 解放動作を実行します
        /// </summary>
        public override void Unchuck(string bstrOption)
        {
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// Holdメソッドで一時解放した対象物体の保持を再開します
        /// </summary>
        public override void Unhold(string bstrOption)
        {
            throw new NotImplementedException(C.ErrorMessage.NotImplemented);
        }

        /// <summary>
        /// 有効な変数名称を集めた配列をVariant形式で返す
        /// </summary>
        /// <param name="bstrOption">オプション</param>
        /// <returns>変数名称を集めた配列をVariant形式</returns>
        public override object get_VariableNames(string bstrOption)
        {
            // A new list is built on each call, and names are taken from the map's key objects,
            // not from its values.
            List<string> list = new List<string>();

            // Reads the static systemVariableMap of CaoManagedProvController, so the result
            // depends only on what that map holds; bstrOption is not used.
            foreach (var key in CaoManagedProvController.systemVariableMap.Keys)
            {
                // Keeps only keys whose ParentObject is Robot and skips keys tagged Controller,
                // Task, Extension or File. For example, keys A (Controller) and B (Robot) give
                // just B's name.
                if(key.ParentObject == ParentObjectType.Robot)
                {
                    list.Add(key.Name);
                }
            }

            // Returns a string array boxed as object. When no key belongs to Robot, the result is
            // an empty array, not null.
            return list.ToArray();
        }

        /// <summary>
        /// 変数の基本クラスのインスタンスをバックエンドで作成して返します。
        /// </summary>
        /// <param name="name">変数名称</param>
        /// <param name="option">オプション</param>
        /// <returns>変数の基本クラスのインスタンス</returns>
        /// <remarks>変数を新規に作成したときに、変数の派生クラスのインスタンスを作成する際、内部的に呼び出されますが、ユーザが直接呼び出すことは想定されていません。</remarks>
        protected override B.CaoManagedProvVariableBase CreateVariable(string name, string option)
        {
            // Ignores name and option and returns a new CaoManagedProvVariable on each call, so
            // two calls with the same name yield two separate objects.
            return new CaoManagedProvVariable();
        }

        #endregion
    }
}
