/*
 * Sends monitor records through an AGTBase agent and writes a log entry when the send does not
 * succeed. The constructor initializes the given agent with the configured owner code, and release
 * calls Finally on it, so an instance is meant to serve one send inside a using block. Both
 * WriteMonitor overloads go through doWriteMonitor, which commits every record once and then
 * retries only NG_OtherError results after a fixed wait. Exceptions thrown by the agent are logged
 * as critical and turned into NG_OtherError, so they are retried like any other failure.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Agent;
using lorrevia.com.UCS.Monitor;
using lorrevia.com.UCS.Resource;
using lorrevia.com.UCS.WebAgent;

namespace lorrevia.com.UCS.Common
{
	/// <summary>
	/// Monitor向け直接連携処理のためのクラス
	/// </summary>
	internal class MonitorDirect : DisposeBase
	{
		private const int UCS_NT_WARNING_MONITOR_DIRECT_RETRY_MESSAGE = 8000;
		private const int UCS_NT_ERROR_MONITOR_DIRECT_NG_OTHER_ERROR_MESSAGE = 8010;
		private const int UCS_NT_ERROR_MONITOR_DIRECT_NG_READ_TIMEOUT_MESSAGE = 8100;
		private const int UCS_NT_ERROR_MONITOR_DIRECT_NG_SERVER_SYSTEM_ERROR_MESSAGE = 8200;
		private const int UCS_NT_CRITICAL_INCLUDE_EXCEPTION_MESSAGE = 9999;

		/// <summary>
		/// Shared by every instance and created on first access with direct mode enabled; because
		/// it is static, each MonitorDirect initializes it on construction and calls Finally on it
		/// on release.
		/// </summary>
		private static AGTWebAgent s_AGTWebAgent;
		private NTServiceBase m_NTServiceBase;
		private AGTBase m_AGTBase;
		private UCSResource m_UCSResource;

		internal static AGTWebAgent AGTWebAgent
		{
			get
			{
				if (s_AGTWebAgent == null)
				{
					s_AGTWebAgent = new AGTWebAgent();
					s_AGTWebAgent.EnableDirectMode = true;
				}
				return s_AGTWebAgent;
			}
		}

		internal UCSResource UCSResource
		{
			get
			{
				if (m_UCSResource == null)
				{
					// Created only when a log message is first written, and read from the resource
					// set named UCSNTService.
					m_UCSResource = new UCSResource("UCSNTService");
				}
				return m_UCSResource;
			}
		}

		internal MonitorDirect(NTServiceBase inNTServiceBase, AGTBase inAGTBase)
		{
			// Registered before initialization; if Initialize throws, the catch releases the agent
			// at once and rethrows.
			AddRelease(doRelease);
			try
			{
				m_NTServiceBase = inNTServiceBase;
				m_AGTBase = inAGTBase;
				m_AGTBase.Initialize(INIAgentENV.OwnerCD, m_NTServiceBase.BRGLogWriter);
			}
			catch
			{
				doRelease();
				throw;
			}
		}

		private void doRelease()
		{
			if (m_AGTBase != null)
			{
				m_AGTBase.Finally();
				m_AGTBase = null;
			}
		}

		internal AGTBase.MonitorResult WriteMonitor(string inMessage)
		{
			// A plain text message is sent as a single MNTErrorMessage tagged as coming from the
			// NT service.
			MNTBase[] mntbases = new MNTBase[] { new MNTErrorMessage(WatcherTypeCode.NTService, inMessage) };

			AGTBase.MonitorResult result = doWriteMonitor(mntbases);
			if (result == AGTBase.MonitorResult.OK)
			{
				return AGTBase.MonitorResult.OK;
			}
			else if (result == AGTBase.MonitorResult.NG_ReadTimeOut)
			{
				m_NTServiceBase.BRGLogWriter.WriteLogErrorMessage(UCSResource, UCS_NT_ERROR_MONITOR_DIRECT_NG_READ_TIMEOUT_MESSAGE, inMessage);
				return AGTBase.MonitorResult.NG_ReadTimeOut;
			}
			else if (result == AGTBase.MonitorResult.NG_ServerSystemError)
			{
				m_NTServiceBase.BRGLogWriter.WriteLogErrorMessage(UCSResource, UCS_NT_ERROR_MONITOR_DIRECT_NG_SERVER_SYSTEM_ERROR_MESSAGE, inMessage);
				return AGTBase.MonitorResult.NG_ServerSystemError;
			}

			// Any result other than OK, NG_ReadTimeOut and NG_ServerSystemError is logged and
			// returned as NG_OtherError.
			m_NTServiceBase.BRGLogWriter.WriteLogErrorMessage(UCSResource, UCS_NT_ERROR_MONITOR_DIRECT_NG_OTHER_ERROR_MESSAGE, inMessage);
			return AGTBase.MonitorResult.NG_OtherError;
		}

		internal AGTBase.MonitorResult WriteMonitor(MNTBase[] inMNTBases)
		{
			AGTBase.MonitorResult result = doWriteMonitor(inMNTBases);
			if (result == AGTBase.MonitorResult.OK)
			{
				return AGTBase.MonitorResult.OK;
			}
			else if (result == AGTBase.MonitorResult.NG_ReadTimeOut)
			{
				// The failure log carries only the record count from doGetMessage, not the record
				// contents.
				m_NTServiceBase.BRGLogWriter.WriteLogErrorMessage(UCSResource, UCS_NT_ERROR_MONITOR_DIRECT_NG_READ_TIMEOUT_MESSAGE, doGetMessage(inMNTBases));
				return AGTBase.MonitorResult.NG_ReadTimeOut;
			}
			else if (result == AGTBase.MonitorResult.NG_ServerSystemError)
			{
				m_NTServiceBase.BRGLogWriter.WriteLogErrorMessage(UCSResource, UCS_NT_ERROR_MONITOR_DIRECT_NG_SERVER_SYSTEM_ERROR_MESSAGE, doGetMessage(inMNTBases));
				return AGTBase.MonitorResult.NG_ServerSystemError;
			}

			m_NTServiceBase.BRGLogWriter.WriteLogErrorMessage(UCSResource, UCS_NT_ERROR_MONITOR_DIRECT_NG_OTHER_ERROR_MESSAGE, doGetMessage(inMNTBases));
			return AGTBase.MonitorResult.NG_OtherError;
		}

		private string doGetMessage(MNTBase[] inMNTBases)
		{
			// Example: 1234 records give "Include Record Count:1,234" under a culture with comma
			// grouping; an empty array gives a count of 0.
			return "Include Record Count:" + inMNTBases.Length.ToString("#,##0");
		}

		private AGTBase.MonitorResult doWriteMonitor(MNTBase[] inMNTBases)
		{
			// Records are committed once here, before the first attempt, and not again on retries.
			foreach (MNTBase mntbase in inMNTBases)
			{
				mntbase.CommitData();
			}

			AGTBase.MonitorResult result = doWriteMonitor_Sub(inMNTBases);
			// Only NG_OtherError is retried; OK and the other NG results return at once. With a
			// maximum count of 3 and every attempt failing, this makes 4 attempts, 3 warnings and
			// 3 waits; a count of 0 gives a single attempt.
			for (int cnt = 0; cnt < INIAgentENV_WebService.MonitorDirectRetryMaximumCount; cnt++)
			{
				if (result != AGTBase.MonitorResult.NG_OtherError)
				{
					return result;
				}
				m_NTServiceBase.BRGLogWriter.WriteLogWarningMessage(UCSResource, UCS_NT_WARNING_MONITOR_DIRECT_RETRY_MESSAGE);
				System.Threading.Thread.Sleep(INIAgentENV_WebService.MonitorDirectRetryWaitMilliSeconds);
				result = doWriteMonitor_Sub(inMNTBases);
			}

			return result;
		}

		private AGTBase.MonitorResult doWriteMonitor_Sub(MNTBase[] inMNTBases)
		{
			try
			{
				return m_AGTBase.Monitor(inMNTBases);
			}
			catch (Exception e)
			{
				// Catching here turns the exception into a retryable NG_OtherError instead of
				// letting it leave WriteMonitor.
				m_NTServiceBase.BRGLogWriter.WriteLogCriticalMessage(UCSResource, UCS_NT_CRITICAL_INCLUDE_EXCEPTION_MESSAGE, UserException.GetExceptionMessage(e));
				return AGTBase.MonitorResult.NG_OtherError;
			}
		}
	}
}
