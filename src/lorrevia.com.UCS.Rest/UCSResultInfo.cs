/*
 * Wraps the raw result of a UCSRestClient call and decides, while it is being constructed, how
 * each HTTP status is handled. An OK status keeps only the raw result. A BadRequest status parses
 * the JSON error body into a code, a value and a description, then either returns normally or
 * throws, depending on the client's BadRequest2Throw. Unauthorized and every other non-OK status
 * throw at once. The error list is built lazily from the parsed body and supplies the formatted
 * text used in the bad-request exception messages.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

using lorrevia.com.UCS.Rest;
using lorrevia.com.UCS.Common;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Rest;
using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Rest
{
    /// <summary>
    /// UCSRestClient Result Info
    /// </summary>
    public class UCSResultInfo
    {
        private BRGResultInfo m_BRGResultInfo;

        /// <summary>
        /// Null unless the status was BadRequest and the body parsed; BadRequest_Errors treats null
        /// as an empty list.
        /// </summary>
        private JsonErrorInfo m_JsonErrorInfo;

        /// <summary>
        /// Left at the enum's default value when the status is OK.
        /// </summary>
        private BadRequest_ErrorCD m_BadRequest_ErrorCD;
        private string m_BadRequest_ErrorValue;
        private string m_BadRequest_Description;
        /// <summary>
        /// Cache filled on the first read of BadRequest_Errors and reused after that.
        /// </summary>
        private BadRequest_Error[] m_BadRequest_Errors;

        /// <summary>BRG Result Info</summary>
        public BRGResultInfo BRGResultInfo { get { return m_BRGResultInfo; } }

        #region Constructor

        /// <summary>UCS Result Info Constructor</summary>
        /// <param name="inUCSRestClient">UCS REST Client</param>
        /// <param name="inBRGResultInfo">BRG Result Info</param>
        internal UCSResultInfo(UCSRestClient inUCSRestClient, BRGResultInfo inBRGResultInfo)
        {
            m_BRGResultInfo = inBRGResultInfo;
            ///////////////////////////
            // Http Status Check
            ///////////////////////////
            if (BRGResultInfo.HttpStatus != HttpStatusCode.OK)
            {
                if (BRGResultInfo.HttpStatus == HttpStatusCode.BadRequest)
                {
                    try
                    {
                        // If the body is not readable error JSON, the parse exception is discarded
                        // and a generic REST exception built from the raw result is thrown
                        // instead.
                        m_JsonErrorInfo = JsonErrorInfo.GetObject(BRGResultInfo.Content);
                    }
                    catch
                    {
                        throw new BRGRestException(m_BRGResultInfo);
                    }

                    if (!EnumMethod.TryParse<BadRequest_ErrorCD>(m_JsonErrorInfo.ErrorCD, true, out m_BadRequest_ErrorCD))
                    {
                        m_BadRequest_ErrorCD = BadRequest_ErrorCD.Unknown;
                    }

                    m_BadRequest_ErrorValue = m_JsonErrorInfo.ErrorValue;
                    m_BadRequest_Description = m_JsonErrorInfo.ErrorDescription;

                    // The throw happens inside the constructor, so with BadRequest2Throw set, the
                    // caller of Get, Put, Delete or Post never receives a result object; the
                    // exception still carries this instance with its parsed error fields.
                    if (inUCSRestClient.BadRequest2Throw)
                    {
                        throw this.UCSBadRequestException;
                    }

                    // Without the flag, a bad request comes back as an ordinary result, so callers
                    // must check HttpStatus or the BadRequest_ members themselves.
                    return;
                }
                else if (BRGResultInfo.HttpStatus == HttpStatusCode.Unauthorized)
                {
                    // Unauthorized maps to its own exception type, separate from the generic REST
                    // exception thrown for every other non-OK status.
                    throw new UCSUnauthorizedException(m_BRGResultInfo);
                }
                else
                {
                    throw new BRGRestException(m_BRGResultInfo);
                }
            }
        }
        #endregion

        /// <summary>Bad Request Exception</summary>
        public UCSBadRequestException UCSBadRequestException
        {
            get
            {
                // Each read builds a new exception object. Its message holds a header, the request
                // URL with its method, the status, and one formatted line per error.
                StringBuilder tmpMessage = new StringBuilder();

                tmpMessage.Append("Rest API Http Status Error" + Environment.NewLine);
                tmpMessage.Append("URL : " + BRGResultInfo.RequestUri.ToString() + "(" + BRGResultInfo.RequestMethod.ToString() + ")" + Environment.NewLine);
                tmpMessage.Append("Http Status : " + BRGResultInfo.HttpStatus.ToString() + Environment.NewLine);
                tmpMessage.Append(EditDescriptions);

                return new UCSBadRequestException(tmpMessage.ToString(), this);
            }
        }

        /// <summary>Bad Request Exception(Message Simple)</summary>
        public UCSBadRequestException UCSBadRequestException_Simple
        {
            get
            {
                // Same message as UCSBadRequestException but without the URL line.
                StringBuilder tmpMessage = new StringBuilder();

                tmpMessage.Append("Rest API Http Status Error" + Environment.NewLine);
                tmpMessage.Append("Http Status : " + BRGResultInfo.HttpStatus.ToString() + Environment.NewLine);
                tmpMessage.Append(EditDescriptions);

                return new UCSBadRequestException(tmpMessage.ToString(), this);
            }
        }
        /// <summary>BRG Rest Exception</summary>
        public BRGRestException BRGRestException { get { return new BRGRestException(m_BRGResultInfo); } }

        #region Http Status
        /// <summary>HTTP Status Code</summary>
        public HttpStatusCode HttpStatus { get { return m_BRGResultInfo.HttpStatus; } }

        /// <summary>Http Content</summary>
        public string Content { get { return m_BRGResultInfo.Content; } }
        #endregion

        #region Bad Request Method(Http Status == OK is Nothing)
        /// <summary>Error Code</summary>
        public BadRequest_ErrorCD BadRequest_ErrorCD { get { return m_BadRequest_ErrorCD; } }

        /// <summary>Error Value</summary>
        public string BadRequest_ErrorValue { get { return m_BadRequest_ErrorValue; } }

        /// <summary>Error Description</summary>
        public string BadRequest_Description { get { return m_BadRequest_Description; } }

        /// <summary>UCS Error</summary>
        public bool IsError
        {
            get
            {
                // Tests the enum member's name, so Unknown or any code whose name does not start
                // with "E" counts as not an error.
                if (BadRequest_ErrorCD.ToString().StartsWith("E"))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>UCS Warning</summary>
        public bool IsWarning
        {
            get
            {
                // Same name-prefix test using "W"; a code can match at most one of IsError and
                // IsWarning.
                if (BadRequest_ErrorCD.ToString().StartsWith("W"))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>Edit Description</summary>
        public string EditDescriptions
        {
            get
            {
                // Reading this forces the lazy error list to be built. For OK results the list is
                // empty, so the text is empty.
                if (BadRequest_Errors.Length == 0)
                {
                    return string.Empty;
                }
                else if (BadRequest_Errors.Length == 1)
                {
                    return BadRequest_Errors[0].EditDescreption;
                }
                else
                {
                    // Joins the entries with newlines and no trailing break: for two errors this
                    // gives "d1(c1)", a newline, then "d2(c2)".
                    StringBuilder tmpStringBuilder = new StringBuilder();

                    tmpStringBuilder.Append(BadRequest_Errors[0].EditDescreption);
                    for (int i = 1; i < BadRequest_Errors.Length; i++)
                    {
                        tmpStringBuilder.Append(Environment.NewLine);
                        tmpStringBuilder.Append(BadRequest_Errors[i].EditDescreption);
                    }

                    return tmpStringBuilder.ToString();
                }
            }
        }

        /// <summary>Error List</summary>
        public BadRequest_Error[] BadRequest_Errors
        {
            get
            {
                if (m_BadRequest_Errors == null)
                {
                    List<BadRequest_Error> tmpList = new List<BadRequest_Error>();

                    // When no error JSON was parsed, an empty array is enumerated, so the result
                    // is an empty list rather than a null dereference.
                    foreach (JsonBadRequestMember tmpMember in (m_JsonErrorInfo == null ? new JsonBadRequestMember[0] : m_JsonErrorInfo.Errors))
                    {
                        tmpList.Add(new BadRequest_Error(m_BRGResultInfo, tmpMember));
                    }

                    m_BadRequest_Errors = tmpList.ToArray();
                }
                return m_BadRequest_Errors;
            }
        }
        #endregion
    }
}
