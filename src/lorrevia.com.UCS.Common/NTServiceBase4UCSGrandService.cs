/*
 * Extends the NT service base so that every error and exception it logs is also sent as a message
 * to the monitor, using a new MonitorDirect around the agent from GetRedirectAGTBase for each
 * send. When the configured owner code is empty, sending is skipped and reported as OK. The
 * _NoWriteMonitorDirect methods call the base logging alone, for callers that must log without a
 * monitor send.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Agent;
using lorrevia.com.UCS.Monitor;
using lorrevia.com.UCS.WebAgent;

namespace lorrevia.com.UCS.Common
{
	/// <summary>
	/// 配信板NTService用のNTServiceBase
	/// LogWriteにMonitor送信処理を追加
	/// </summary>
	public class NTServiceBase4UCSGrandService : NTServiceBase
	{
		/// <summary>
		/// 新しいインスタンスを初期化します
		/// </summary>
		public NTServiceBase4UCSGrandService()
		{
		}

		/// <summary>
		/// 新しいインスタンスを初期化します
		/// </summary>
		/// <param name="inSystemCD">System Code</param>
		/// <param name="inResourceBase">メッセージリソース</param>
		public NTServiceBase4UCSGrandService(string inSystemCD, ResourceBase inResourceBase)
			: base(inSystemCD, inResourceBase)
		{
			// Only this constructor turns off event-log writing; the parameterless one leaves the
			// writer's default.
			BRGLogWriter.UseWriteEventLog = false;
		}

		public override void WriteErrorMessage(int inMessageCD, params string[] inMessageValues)
		{
			base.WriteErrorMessage(inMessageCD, inMessageValues);
			// Logging happens first, so the local entry exists even if the send fails; the send
			// result is discarded and failures appear only in the log written by MonitorDirect.
			WriteMonitorDirect(MyResource.GetMessage(inMessageCD, inMessageValues));
		}

		/// <summary>
		/// エラーメッセージ送信を直接行います。
		/// </summary>
		public AGTBase.MonitorResult WriteMonitorDirect(string inMessage)
		{
			// An empty owner code skips the send entirely and returns OK without creating a
			// MonitorDirect or touching the agent.
			if (INIAgentENV.OwnerCD.Length == 0)
			{
				return AGTBase.MonitorResult.OK;
			}
			// The using block releases the agent after the single send, so each call initializes
			// and finishes it anew.
			using (MonitorDirect md = new MonitorDirect(this,GetRedirectAGTBase()))
			{
				return md.WriteMonitor(inMessage);
			}
		}
		/// <summary>
		/// Subclasses can override this to send through another agent; the default is the shared
		/// static web agent.
		/// </summary>
		protected virtual AGTBase GetRedirectAGTBase()
		{
			return MonitorDirect.AGTWebAgent;
		}
		/// <summary>
		/// モニター送信を直接行います。
		/// </summary>
		public AGTBase.MonitorResult WriteMonitorDirect(MNTBase[] inMNTBases)
		{
			if (INIAgentENV.OwnerCD.Length == 0)
			{
				return AGTBase.MonitorResult.OK;
			}
			using (MonitorDirect md = new MonitorDirect(this, GetRedirectAGTBase()))
			{
				return md.WriteMonitor(inMNTBases);
			}
		}

		public override void WriteErrorMessage(string inSubModule, string inOwnerCD, int inMessageCD, params string[] inMessageValues)
		{
			base.WriteErrorMessage(inSubModule, inOwnerCD, inMessageCD, inMessageValues);
			// The message text is built from the log writer's resource; the sub-module and owner
			// code go only to the local log.
			WriteMonitorDirect(BRGLogWriter.Resource.GetMessage(inMessageCD, inMessageValues));
		}

		public override void WriteErrorMessage(string inSubModule, string inOwnerCD, ResourceBase inResource, int inMessageCD, params string[] inMessageValues)
		{
			base.WriteErrorMessage(inSubModule, inOwnerCD, inResource, inMessageCD, inMessageValues);
			WriteMonitorDirect(inResource.GetMessage(inMessageCD, inMessageValues));
		}

		public override void WriteExceptionMessage(Exception inException)
		{
			base.WriteExceptionMessage(inException);
			WriteMonitorDirect(GetExceptionMessage(inException));
		}

		public override void WriteExceptionMessage(string inSubModule, string inOwnerCD, Exception inException)
		{
			base.WriteExceptionMessage(inSubModule, inOwnerCD, inException);
			WriteMonitorDirect(GetExceptionMessage(inException));
		}

		/// <summary>
		/// エラーメッセージ送信を直接行いません。
		/// </summary>
		public void WriteErrorMessage_NoWriteMonitorDirect(int inMessageCD, params string[] inMessageValues)
		{
			// Calls the base directly, so only the local log entry is written.
			base.WriteErrorMessage(inMessageCD, inMessageValues);
		}

		/// <summary>
		/// エラーメッセージ送信を直接行いません。
		/// </summary>
		public void WriteErrorMessage_NoWriteMonitorDirect(string inSubModule, string inOwnerCD, int inMessageCD, params string[] inMessageValues)
		{
			base.WriteErrorMessage(inSubModule, inOwnerCD, inMessageCD, inMessageValues);
		}

		/// <summary>
		/// エラーメッセージ送信を直接行いません。
		/// </summary>
		public void WriteErrorMessage_NoWriteMonitorDirect(string inSubModule, string inOwnerCD, ResourceBase inResource, int inMessageCD, params string[] inMessageValues)
		{
			base.WriteErrorMessage(inSubModule, inOwnerCD, inResource, inMessageCD, inMessageValues);
		}

		/// <summary>
		/// 例外エラーメッセージ送信を直接行いません。
		/// </summary>
		public void WriteExceptionMessage_NoWriteMonitorDirect(Exception inException)
		{
			base.WriteExceptionMessage(inException);
		}

		/// <summary>
		/// 例外エラーメッセージ送信を直接行いません。
		/// </summary>
		public void WriteExceptionMessage_NoWriteMonitorDirect(string inSubModule, string inOwnerCD, Exception inException)
		{
			base.WriteExceptionMessage(inSubModule, inOwnerCD, inException);
		}
	}
}
