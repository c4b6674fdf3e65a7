// The status codes that the engine's natives return, and their texts (dfk_error_string).
using System;
using System.Collections.Generic;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// The engine's status codes (0 is OK) and the text of each; the codes the wrappers test for
    /// (2 no such design, 9 file error, 21 no such function, 1000-1002 undo) keep their numbers.
    /// </summary>
    internal static class EngineError
    {
        public const int OK = 0;
        public const int Internal = 1;
        public const int NoSuchDesign = 2;
        public const int NoSuchRule = 3;
        public const int NoSuchLibrary = 4;
        public const int Locked = 5;
        public const int AlreadyDefined = 6;
        public const int CompileError = 7;
        public const int NotSupported = 8;
        public const int FileError = 9;
        public const int InvalidArgument = 10;
        public const int NoSuchFunction = 21;
        public const int TokenTooLong = 94;
        public const int NoUndoGroup = 1000;
        public const int NothingDone = 1001;
        public const int DependencyTrap = kernelError.DFK_DEPENDENCY_TRAP;

        private static readonly Dictionary<int, string> s_texts = new Dictionary<int, string>
        {
            { OK, "No error." },
            { Internal, "Internal kernel error." },
            { NoSuchDesign, "No such design." },
            { NoSuchRule, "No such rule." },
            { NoSuchLibrary, "No such library." },
            { Locked, "The item is locked." },
            { AlreadyDefined, "The name is already defined." },
            { CompileError, "The source does not compile." },
            { NotSupported, "The operation or library type is not supported." },
            { FileError, "The file could not be read or written." },
            { InvalidArgument, "Invalid argument." },
            { NoSuchFunction, "No such function." },
            { TokenTooLong, "The name is too long." },
            { NoUndoGroup, "No undo group is open." },
            { NothingDone, "There was nothing to undo or redo." },
            { DependencyTrap, "A dependency trap was hit." },
        };

        /// <summary>Keeps the error of a failing call for dfk_throwLastIntentException and returns its code.</summary>
        public static int Fail(int code)
        {
            Engine.LastError = IntentError.CreateKernelException(code);
            return code;
        }

        /// <summary>The text of a code; a compile error also gives the parser's message and line.</summary>
        public static string Text(int code)
        {
            string text;
            if (!s_texts.TryGetValue(code, out text))
                text = string.Format("Kernel error {0}.", code);
            ParserException parse = Engine.LastError as ParserException;
            if (code == CompileError && Engine.LastError != null)
                text += " " + Engine.LastError.Message + (parse != null && parse.LineNumber > 0 ? " (line " + parse.LineNumber + ")" : "");
            return text;
        }
    }
}

/// <summary>The error natives of the kernel library `dfk`.</summary>
internal static unsafe partial class Module1
{
    public static char* dfk_error_string(int errcode)
    {
        return Handles.String(EngineError.Text(errcode));
    }

    public static string Error_String(int err)
    {
        return EngineError.Text(err);
    }

    /// <summary>Throws the error that made the last call fail (a compile error keeps the parser's exception).</summary>
    public static void dfk_throwLastIntentException()
    {
        Exception error = Engine.LastError;
        Engine.LastError = null;
        if (error != null)
            throw error;
    }

    public static char* dfk_getErrorMessage()
    {
        return Handles.String(Engine.LastError != null ? Engine.LastError.Message : string.Empty);
    }

    public static void dfk_EPrintf(char* message)
    {
        DFKWrapper.Host.HostMessage(new string(message));
    }
}
