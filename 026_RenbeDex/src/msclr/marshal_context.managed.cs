/*
 * Keeps objects for later cleanup; disposing walks the list and disposes each IDisposable entry,
 * passing over any other objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr
{
namespace interop
{
	internal class marshal_context : IDisposable
	{
		internal readonly LinkedList<Object> _clean_up_list = new LinkedList<Object>();

		public marshal_context() { }

		// cleanup
		private void DisposeCleanUpList()
		{
			foreach (Object item in _clean_up_list)
			{
				IDisposable obj = item as IDisposable;
				if (obj != null)
					obj.Dispose();
			}
		}

		/// <summary>
		/// Cleanup runs only on the deterministic path; a false argument does nothing.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				DisposeCleanUpList();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
}
