/*
 * Gives the UCS Windows services a common way to log. The constructor pairs a message resource
 * with a BRGLogWriter for the system code. The Write methods format a message from that resource,
 * or from one passed in, and hand it to the writer. Errors are written at the error level and
 * exceptions at the critical level, optionally prefixed with a sub-module and owner code. All the
 * Write methods are virtual, so a derived service can override them.
 */
using System;
using System.ServiceProcess;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;
using lorrevia.com.UCS.Resource;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Base of the UCS NT services: writes its error messages and exceptions to its log through BRGLogWriter
    /// </summary>
    public class NTServiceBase : ServiceBase
    {
        private const string c_DefaultResourceName = "UCSNTService";

        #region Constructor
        /// <summary>
        /// Service of the UCS system code with the UCSNTService messages
        /// </summary>
        protected NTServiceBase()
            : this(UCSEnvironments.SystemCD, new UCSResource(c_DefaultResourceName))
        {
        }

        protected NTServiceBase(string inSystemCD, ResourceBase inResourceBase)
        {
            // The writer and MyResource get the same resource, so the overloads without a resource
            // argument format with it.
            MyResource = inResourceBase;
            BRGLogWriter = new BRGLogWriter(inSystemCD, inResourceBase);
        }
        #endregion

        #region Property
        public BRGLogWriter BRGLogWriter { get; private set; }

        protected ResourceBase MyResource { get; private set; }
        #endregion

        #region Write Message
        public virtual void WriteErrorMessage(int inMessageCD, params string[] inMessageValues)
        {
            // Unlike the overloads below, this hands the resource and code to the writer to format
            // and adds no place prefix.
            BRGLogWriter.WriteLogErrorMessage(MyResource, inMessageCD, inMessageValues);
        }

        public virtual void WriteErrorMessage(string inSubModule, string inOwnerCD, int inMessageCD, params string[] inMessageValues)
        {
            BRGLogWriter.WriteLogMessage(BRGLogWriter.c_Error, GetPlace(inSubModule, inOwnerCD) + MyResource.GetMessage(inMessageCD, inMessageValues));
        }

        public virtual void WriteErrorMessage(string inSubModule, string inOwnerCD, ResourceBase inResource, int inMessageCD, params string[] inMessageValues)
        {
            BRGLogWriter.WriteLogMessage(BRGLogWriter.c_Error, GetPlace(inSubModule, inOwnerCD) + inResource.GetMessage(inMessageCD, inMessageValues));
        }

        public virtual void WriteExceptionMessage(Exception inException)
        {
            BRGLogWriter.WriteLogMessage(BRGLogWriter.c_Critical, GetExceptionMessage(inException));
        }

        public virtual void WriteExceptionMessage(string inSubModule, string inOwnerCD, Exception inException)
        {
            BRGLogWriter.WriteLogMessage(BRGLogWriter.c_Critical, GetPlace(inSubModule, inOwnerCD) + GetExceptionMessage(inException));
        }

        protected string GetExceptionMessage(Exception inException)
        {
            return UserException.GetExceptionMessage(inException);
        }

        private static string GetPlace(string inSubModule, string inOwnerCD)
        {
            // For sub-module "Watch" and owner "O1", the prefix is "[Watch][O1] "; a null part
            // gives empty brackets.
            return "[" + inSubModule + "][" + inOwnerCD + "] ";
        }
        #endregion
    }
}
