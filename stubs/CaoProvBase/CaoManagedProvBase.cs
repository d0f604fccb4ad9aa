// Stand-in for the provider framework that the engine's vendor ships: only the members that the
// provider in src/ overrides or calls, written from those callers. The engine's calls (Connect,
// AddExtension, Execute, ...) hand on to the provider's own overrides.
using System;

namespace ORiN2.ManagedCaoProvBase
{
    public abstract class CaoManagedProvBase : IDisposable
    {
        public string Name { get; private set; }
        public CaoManagedProvBase Parent { get; private set; }
        public abstract int Attribute { get; }
        public abstract string Help { get; }
        protected abstract void DisposeManagedObjects();
        protected abstract void DisposeUnmanagedObjects();

        public void Dispose()
        {
            DisposeManagedObjects();
            DisposeUnmanagedObjects();
        }

        public void Initialize(string name, string option, CaoManagedProvBase parent)
        {
            Name = name;
            Parent = parent;
            FinalInitialize(name, option, parent);
        }

        protected virtual void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
        }

        /// <summary>Initializes a child that this object created and hands it back.</summary>
        protected T Adopt<T>(T child, string name, string option) where T : CaoManagedProvBase
        {
            child.Initialize(name, option, this);
            return child;
        }
    }

    public abstract class CaoManagedProvControllerBase : CaoManagedProvBase
    {
        public void Connect(string name, string option) { FinalConnect(name, option); }
        public void Disconnect() { FinalDisconnect(); }
        public object Execute(string command, object param) { return FinalExecute(command, param); }
        public CaoManagedProvCommandBase AddCommand(string name, string option) { return Adopt(CreateCommand(name, option), name, option); }
        public CaoManagedProvExtensionBase AddExtension(string name, string option) { return Adopt(CreateExtension(name, option), name, option); }
        public CaoManagedProvFileBase AddFile(string name, string option) { return Adopt(CreateFile(name, option), name, option); }
        public CaoManagedProvRobotBase AddRobot(string name, string option) { return Adopt(CreateRobot(name, option), name, option); }
        public CaoManagedProvTaskBase AddTask(string name, string option) { return Adopt(CreateTask(name, option), name, option); }
        public CaoManagedProvVariableBase AddVariable(string name, string option) { return Adopt(CreateVariable(name, option), name, option); }

        protected abstract void FinalConnect(string bstrName, string bstrOption);
        protected abstract void FinalDisconnect();
        protected abstract object FinalExecute(string bstrCommand, object vntParam);
        public abstract object get_CommandNames(string bstrOption);
        public abstract object get_ExtensionNames(string bstrOption);
        public abstract object get_FileNames(string bstrOption);
        public abstract object get_RobotNames(string bstrOption);
        public abstract object get_TaskNames(string bstrOption);
        public abstract object get_VariableNames(string bstrOption);
        protected abstract CaoManagedProvCommandBase CreateCommand(string name, string option);
        protected abstract CaoManagedProvExtensionBase CreateExtension(string name, string option);
        protected abstract CaoManagedProvFileBase CreateFile(string name, string option);
        protected abstract CaoManagedProvRobotBase CreateRobot(string name, string option);
        protected abstract CaoManagedProvTaskBase CreateTask(string name, string option);
        protected abstract CaoManagedProvVariableBase CreateVariable(string bstrName, string bstrOption);
    }

    public abstract class CaoManagedProvExtensionBase : CaoManagedProvBase
    {
        public object Execute(string command, object param) { return FinalExecute(command, param); }
        public CaoManagedProvVariableBase AddVariable(string name, string option) { return Adopt(CreateVariable(name, option), name, option); }

        protected abstract override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent);
        protected abstract object FinalExecute(string bstrCommand, object vntParam);
        public abstract object ID { get; set; }
        public abstract object get_VariableNames(string bstrOption);
        protected abstract CaoManagedProvVariableBase CreateVariable(string name, string option);
    }

    public abstract class CaoManagedProvVariableBase : CaoManagedProvBase
    {
        protected abstract override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent);
        public abstract int Microsecond { get; }
        public abstract object Value { get; set; }
    }

    public abstract class CaoManagedProvCommandBase : CaoManagedProvBase
    {
        protected abstract override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent);
        public abstract void Cancel();
        public abstract object Execute(int lOption);
        public abstract object ID { get; set; }
        public abstract object Parameters { get; set; }
        public abstract int State { get; }
        public abstract int Timeout { get; set; }
    }

    public abstract class CaoManagedProvFileBase : CaoManagedProvBase
    {
        public object Execute(string command, object param) { return FinalExecute(command, param); }
        public CaoManagedProvFileBase AddFile(string name, string option) { return Adopt(CreateFile(name, option), name, option); }
        public CaoManagedProvVariableBase AddVariable(string name, string option) { return Adopt(CreateVariable(name, option), name, option); }

        protected abstract override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent);
        protected abstract object FinalExecute(string bstrCommand, object vntParam);
        public abstract void Copy(string bstrName, string bstrOption);
        public abstract object DateCreated { get; }
        public abstract object DateLastAccessed { get; }
        public abstract object DateLastModified { get; }
        public abstract void Delete(string bstrOption);
        public abstract object ID { get; set; }
        public abstract void Move(string bstrName, string bstrOption);
        public abstract string Path { get; }
        public abstract string Run(string bstrOption);
        public abstract int Size { get; }
        public abstract string Type { get; }
        public abstract object Value { get; set; }
        public abstract object get_FileNames(string bstrOption);
        public abstract object get_VariableNames(string bstrOption);
        protected abstract CaoManagedProvFileBase CreateFile(string name, string option);
        protected abstract CaoManagedProvVariableBase CreateVariable(string name, string option);
    }

    public abstract class CaoManagedProvRobotBase : CaoManagedProvBase
    {
        public object Execute(string command, object param) { return FinalExecute(command, param); }
        public CaoManagedProvVariableBase AddVariable(string name, string option) { return Adopt(CreateVariable(name, option), name, option); }

        protected abstract override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent);
        protected abstract object FinalExecute(string bstrCommand, object vntParam);
        public abstract void Accelerate(int lAxis, float fAccel, float fDecel);
        public abstract void Change(string bstrName);
        public abstract void Chuck(string bstrOption);
        public abstract void Drive(int lNo, float fMov, string bstrOpt);
        public abstract void GoHome();
        public abstract void Halt(string bstrOption);
        public abstract void Hold(string bstrOption);
        public abstract object ID { get; set; }
        public abstract void Move(int lComp, object vntPose, string bstrOpt);
        public abstract void Rotate(object vntRotSuf, float fDeg, object vntPivot, string bstrOpt);
        public abstract void Speed(int lAxis, float fSpeed);
        public abstract void Unchuck(string bstrOption);
        public abstract void Unhold(string bstrOption);
        public abstract object get_VariableNames(string bstrOption);
        protected abstract CaoManagedProvVariableBase CreateVariable(string name, string option);
    }

    public abstract class CaoManagedProvTaskBase : CaoManagedProvBase
    {
        public object Execute(string command, object param) { return FinalExecute(command, param); }
        public CaoManagedProvVariableBase AddVariable(string name, string option) { return Adopt(CreateVariable(name, option), name, option); }

        protected abstract override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent);
        protected abstract object FinalExecute(string bstrCommand, object vntParam);
        public abstract void Delete(string bstrOption);
        public abstract string FileName { get; }
        public abstract object ID { get; set; }
        public abstract void Start(int lMode, string bstrOption);
        public abstract void Stop(int lMode, string bstrOption);
        public abstract object get_VariableNames(string bstrOption);
        protected abstract CaoManagedProvVariableBase CreateVariable(string name, string option);
    }

    /// <summary>
    /// The provider's messages override neither Attribute nor Help, so this base stands apart
    /// from CaoManagedProvBase and keeps only its own members.
    /// </summary>
    public abstract class CaoManagedProvMessageBase : IDisposable
    {
        public void Dispose()
        {
            DisposeManagedObjects();
            DisposeUnmanagedObjects();
        }

        protected abstract void DisposeManagedObjects();
        protected abstract void DisposeUnmanagedObjects();
        public abstract void Clear();
        public abstract void Reply(object vntData);
        public abstract object DateTime { get; }
        public abstract string Description { get; }
        public abstract string Destination { get; }
        public abstract int Number { get; }
        public abstract string Source { get; }
        public abstract object Value { get; }
    }
}
