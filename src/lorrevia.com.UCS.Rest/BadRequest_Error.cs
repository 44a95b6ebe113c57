/*
 * Turns one error entry of a bad-request JSON response into an error code and a description. The
 * constructor parses the entry's code text into BadRequest_ErrorCD and copies its description, and
 * EditDescreption then formats them as the description followed by the code name in parentheses.
 * For example, the description "Name required" with code Unknown gives "Name required(Unknown)".
 */
using lorrevia.com.UCS.Common;
using lorrevia.com.Bridge.Rest;
using lorrevia.com.Bridge.Json;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Rest
{
    /// <summary>
    /// UCSRestClient Http Bad Request Member
    /// </summary>
    public class BadRequest_Error
    {
        private BadRequest_ErrorCD m_BadRequest_ErrorCD;

        private string m_BadRequest_Description;

        /// <summary>Error Code</summary>
        public BadRequest_ErrorCD BadRequest_ErrorCD { get { return m_BadRequest_ErrorCD; } }

        /// <summary>Error Description</summary>
        public string BadRequest_Description { get { return m_BadRequest_Description; } }

        /// <summary>Edit Description</summary>
        public string EditDescreption { get { return BadRequest_Description + "(" + BadRequest_ErrorCD.ToString() + ")"; } }

        /// <summary>BadRequest_Error Constructor</summary>
        /// <param name="inBRGResultInfo">BRG Result Info</param>
        /// <param name="inJsonBadRequestMember">JSON Bad Request Member</param>
        public BadRequest_Error(BRGResultInfo inBRGResultInfo, JsonBadRequestMember inJsonBadRequestMember)
        {
            // Parsing ignores case, and code text that matches no enum member falls back to
            // Unknown instead of failing construction.
            if (!EnumMethod.TryParse<BadRequest_ErrorCD>(inJsonBadRequestMember.ErrorCD, true, out m_BadRequest_ErrorCD))
            {
                m_BadRequest_ErrorCD = BadRequest_ErrorCD.Unknown;
            }
           
            m_BadRequest_Description = inJsonBadRequestMember.ErrorDescription;
        }
    }
}
