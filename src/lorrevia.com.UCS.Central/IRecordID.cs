/*
 * Declares a contract for types exposing a read-only string RecordID.
 */
using System;
using System.Xml.Serialization;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public interface IRecordID
    {
        String RecordID {get;}
    }
}
