using System;
using System.Collections.Generic;
using Autodesk.Intent.Exceptions;

namespace Autodesk.Intent
{
    /// <summary>
    /// Replacement for the IDS Kernel DataType
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Apart from NoValue and Any, each member is a distinct power of two.
        /// </summary>
        NoValue = 0,
        /// <summary>
        /// -1 has every bit set, so Any overlaps every other member in a bitwise test.
        /// </summary>
        Any = -1,
        Boolean = 1,
        Integer = 2,
        List = 4,
        Number = 8,
        String = 16,
        Point = 32,
        Vector = 64,
        Frame = 128,
        Name = 256,
        Part = 512,
        Object = 1024,
        /// <summary>
        /// The numbers need not match the kernel enum; conversion goes through DataTypeConverter by
        /// name, not by casting.
        /// </summary>
        User = 2048,
        Design = 4096,
        World = 8192,
        /// <summary>Deprecated; no value converts to it.</summary>
        Symbol = 16384
    }

    /// <summary>
    /// Provides data for the <see cref="IntentModel.BeforeRender"/> event.
    /// </summary>
    public interface IBeforeModelRenderArgs
    {
        string RefString { get; }
    }

    /// <summary>
    /// Provides data for the <see cref="IntentModel.AfterRender"/> event.
    /// <seealso cref="IntentModel#AfterRender"/>
    /// </summary>
    /// <remarks>
    /// The <see cref="EventArgs"/> class was the standard for generics events
    /// for the .NET 1.0 Framework. This class is the starting point for .NET
    /// event argument classes. Using <see cref="EventArgs"/> the way defined
    /// in the .NET Framework's online help file allows referencing argument
    /// classes as their own entities no matter what assemblies the senders
    /// and receivers of the events may reside in.
    /// 
    /// All classes that define about a single event must derive from
    /// <see cref="EventArgs"/>. Notice that the class is only required to
    /// contain an empty constructor. The class name must be the same as
    /// the name of the event it is associated with, concatenated with
    /// "args". Notice also that class must save any initialization data
    /// passed into the constructor as a public property of the args class.
    /// </remarks>
    public interface IAfterModelRenderArgs
    {
        string RefString { get; }
        bool Success { get; }
    }

    /// <summary>
    /// Provides data for the <see cref="IntentModel.ModelModified"/> event.
    /// </summary>
    /// <remarks>
    /// The <see cref="EventArgs"/> class was the standard for generics events
    /// for the .NET 1.0 Framework. This class is the starting point for .NET
    /// event argument classes. Using <see cref="EventArgs"/> the way defined
    /// in the .NET Framework's online help file allows referencing argument
    /// classes as their own entities no matter what assemblies the senders
    /// and receivers of the events may reside in.
    /// 
    /// All classes that define about a single event must derive from
    /// <see cref="EventArgs"/>. Notice that the class is only required to
    /// contain an empty constructor. The class name must be the same as
    /// the name of the event it is associated with, concatenated with
    /// "args". Notice also that class must save any initialization data
    /// passed into the constructor as a public property of the args class.
    /// </remarks>
    public interface IModelModifiedArgs
    {
        bool IsModified { get; }
    }

    /// <summary>
    /// Provides data for the <see cref="IntentModel.ModelRenderProgress"/> event.
    /// <seealso cref="IntentModel#RenderProgress"/>
    /// </summary>
    /// <remarks>
    /// The <see cref="EventArgs"/> class was the standard for generics events
    /// for the .NET 1.0 Framework. This class is the starting point for .NET
    /// event argument classes. Using <see cref="EventArgs"/> the way defined
    /// in the .NET Framework's online help file allows referencing argument
    /// classes as their own entities no matter what assemblies the senders
    /// and receivers of the events may reside in.
    /// 
    /// All classes that define about a single event must derive from
    /// <see cref="EventArgs"/>. Notice that the class is only required to
    /// contain an empty constructor. The class name must be the same as
    /// the name of the event it is associated with, concatenated with
    /// "args". Notice also that class must save any initialization data
    /// passed into the constructor as a public property of the args class.
    /// </remarks>
    public interface IModelRenderProgressArgs
    {
        long CurrentValue { get; }
        long MaximumValue { get; }
    }

    /// <summary>
    /// Receiver of model events
    /// </summary>
    public interface IModelEvents
    {
        /// <summary>
        /// Each method matches one ModelEvents event by name and argument interface.
        /// </summary>
        void BeforeRender(object sender, IBeforeModelRenderArgs e);
        void AfterRender(object sender, IAfterModelRenderArgs e);
        void BeforeModelReset(object sender, IBeforeModelRenderArgs e);
        void AfterModelReset(object sender, IAfterModelRenderArgs e);
        void ModelModified(object sender, IModelModifiedArgs e);
        void ModelRenderProgress(object sender, IModelRenderProgressArgs e);
    }
}
