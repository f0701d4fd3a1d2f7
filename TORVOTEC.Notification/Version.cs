/*
 * Holds two fixed version strings, 1.0.0 for Assembly and for CAPI; no member changes them.
 */
using System;

namespace TORVOTEC.Notification
{
	/// <summary>
	/// Summary description for Version.
	/// </summary>
	public class Version
	{
		private string Assm = "1.0.0";
		private string Api = "1.0.0";
		public Version()
		{
		}
		public string Assembly
		{
			get
			{
				return Assm;
			}
		}
		public string CAPI
		{
			get
			{
				return Api;
			}
		}
	}
}
