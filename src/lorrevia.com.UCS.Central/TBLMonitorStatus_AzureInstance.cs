/*
 * Keeps Azure instance monitoring values on top of the generic TBLMonitorStatus record. The
 * deployment slot type is encoded in MonitorKey, and the current and ready instance counts are
 * encoded in MonitorData, each as a Base64 BSTRX string. Both constructors decode these strings
 * into typed fields and register GetMonitorKeyAndData through SetCallBack; that method encodes the
 * fields back into the two strings.
 */
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Central
{
	public class TBLMonitorStatus_AzureInstance : TBLMonitorStatus
	{
		#region Addition Information
		private AzureDeploymentSlotTypeCode		m_AzureDeploymentSlotType;
		private int								m_CurrentInstanceNumber;
		private int								m_ReadyInstanceNumber;
		#endregion Addition Information

		#region Constructor, Destructor
		/// <summary>
		/// Creates a status of type MonitorTypeCode.AzureInstance for the given node and node
		/// instance.
		/// </summary>
		public TBLMonitorStatus_AzureInstance (
													string								inNodeID,
													string								inNodeInstanceID
												)
			:base ( inNodeID, inNodeInstanceID, MonitorTypeCode.AzureInstance )
		{
			SetMonitorKeyAndData ( );

			SetCallBack ( GetMonitorKeyAndData );
		}

		public TBLMonitorStatus_AzureInstance ( SqlDataReader inSqlReader ) 
			:base ( inSqlReader )
		{
			SetMonitorKeyAndData ( );

			SetCallBack ( GetMonitorKeyAndData );
		}

		private void SetMonitorKeyAndData ( )
		{
			BSTRX	MonitorKeyStr;

			// An empty key decodes to Undefined instead of being parsed.
			if ( MonitorKey.Length == 0 )
			{
				m_AzureDeploymentSlotType = AzureDeploymentSlotTypeCode.Undefined;
			}
			else
			{
				MonitorKeyStr = new BSTRX ( MonitorKey, BSTRX.StringStyle.Base64 );
				m_AzureDeploymentSlotType = (AzureDeploymentSlotTypeCode)int.Parse ( MonitorKeyStr [ 0 ] );
			}

			// Empty data gives zero for both counts. Otherwise element 0 is the current count and
			// element 1 is the ready count, and both must parse as integers.
			if ( MonitorData.Length == 0 )
			{
				m_CurrentInstanceNumber = 0;
				m_ReadyInstanceNumber = 0;
			}
			else
			{
				BSTRX	MonitorDataStr;

				MonitorDataStr = new BSTRX( MonitorData, BSTRX.StringStyle.Base64 );
				m_CurrentInstanceNumber = int.Parse ( MonitorDataStr [ 0 ] );
				m_ReadyInstanceNumber = int.Parse ( MonitorDataStr [ 1 ] );
			}

		}

		/// <summary>
		/// Writes one element to MonitorKey and two to MonitorData, in the same positions that
		/// SetMonitorKeyAndData reads.
		/// </summary>
		private void GetMonitorKeyAndData ( )
		{
			BSTRX	MonitorKeyStr;
			BSTRX	MonitorDataStr;

			MonitorKeyStr = new BSTRX ( 1 );
			MonitorKeyStr [ 0 ] = ( (int)m_AzureDeploymentSlotType ).ToString ( );
			MonitorKey = MonitorKeyStr.Base64Extension;

			MonitorDataStr = new BSTRX ( 2 );
			MonitorDataStr [ 0 ] = m_CurrentInstanceNumber.ToString ( );
			MonitorDataStr [ 1 ] = m_ReadyInstanceNumber.ToString ( );
			MonitorData = MonitorDataStr.Base64Extension;
		}

		#endregion Constructor, Destructor

		public AzureDeploymentSlotTypeCode	AzureDeploymentSlotType
		{
			get { return ( m_AzureDeploymentSlotType ); }
			set { m_AzureDeploymentSlotType = value; }
		}

		public int							CurrentInstanceNumber
		{
			get { return ( m_CurrentInstanceNumber ); }
			set { m_CurrentInstanceNumber = value; }
		}

		public int							ReadyInstanceNumber
		{
			get { return ( m_ReadyInstanceNumber ); }
			set { m_ReadyInstanceNumber = value; }
		}

		#region Addition Information
		protected override int GetSortKey2 ( )
		{
			// A fixed value, so every Azure instance status shares the same second sort key.
			return ( 4000 );
		}

		protected override string GetSortKey3 ( )
		{
			// The third sort key is the hex form of the slot type's enum name, so entries of the
			// same slot type get the same key.
			return ( ConvertMethod.String2HexString ( AzureDeploymentSlotType.ToString ( ) ) );
		}

		#endregion Addition Information
	}
}
