/*
 * Writes trace lines for intercepted remoting calls: the method name and optionally its input
 * arguments before the call, then the return value or exception message after it.
 */
namespace Intent.Inventor.ivhostlib {
	using Value = Autodesk.Intent.Value;
	using System;
	using System.Runtime.Remoting.Channels;
	using System.Runtime.Remoting.Contexts;
	using System.Runtime.Remoting.Proxies;
	using System.Runtime.Remoting.Messaging;
	using Autodesk.Intent;

	public class FimTraceProcessor : ILogProcessor{
		public FimTraceProcessor(){ }
		public void PreProcess(IMethodCallMessage msg){
			if(msg == null){ throw new System.ArgumentNullException("msg");}
			if(LogFile.Enabled){
				// Any other log level writes nothing on entry, even when logging is enabled.
				if(FIMParameters.LogLevel == FIMParameters.LogLevelDepth.NamesOnly){
					LogFile.WriteLine("--> " + msg.MethodName);
				}else if(FIMParameters.LogLevel == FIMParameters.LogLevelDepth.IncludeArguments){
					LogFile.WriteLine("--> " + msg.MethodName);
					for(int i = 0; i < msg.InArgCount; i++){
						// Each argument is converted to an Intent value so that it is logged in
						// formula syntax.
						Value arg = Value.ValueFromObject(msg.InArgs[i]);
						LogFile.WriteLine("    Arg " + i + ": " + arg.ToFormula());
					}
				}
			}
		}
		public void PostProcess(IMethodCallMessage callMsg, IMethodReturnMessage retMsg){
			if(retMsg == null){ throw new System.ArgumentNullException("retMsg");}
			// A null Exception means the call returned normally.
			if(retMsg.Exception == null){
				LogFile.WriteLine("<-- " + retMsg.ReturnValue);
			}else{
				LogFile.WriteLine("<== !!!!Exception: " + retMsg.Exception.Message);
			}
		}
	}
}
