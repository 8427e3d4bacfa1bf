/*
 * Describes one injector registration. Instance is either a Type to be resolved later or a ready
 * object, and Type is its concrete type. Api is the type it is mapped under, defaulting to Type.
 * Name allows lookup by name. The generic forms pass a Type, so their instance is created by the
 * injector.
 */
using System;

namespace Context
{
	public class Link<TImpl> : Link
	{
		public Link (string name = null) : base (typeof(TImpl), null, name) {}
	}
	
	//---------------------------------------------------------------------

	public class Link<TImpl, TApi> : Link
	{
		public Link (string name = null) : base (typeof(TImpl), typeof(TApi), name) {}
	}
	
	//---------------------------------------------------------------------
	
	public class Link : IDisposable
	{
		public Link (object impl, Type api = null, string name = null)
		{
			Instance	= impl;
			// A null impl throws here, since GetType is called on it.
			Type		= impl is Type ? (Type)impl : impl.GetType ();
			Api			= api ?? Type;
			Name		= name;
		}

		//---------------------------------------------------------------------

		public string 			Name 		{ get; private set; }
		public object 			Instance 	{ get; internal set; }
		
		public Type 			Type 		{ get; private set; }
		public Type 			Api 		{ get; private set; }
		
		//---------------------------------------------------------------------

		public void Dispose ()
		{
			var disposable = Instance as IDisposable;

			if (disposable != null)
				disposable.Dispose ();

			Instance    = null;
			Name        = null;
			Type        = null;
			Api         = null;
		}
		
		//---------------------------------------------------------------------

		public override string ToString ()
		{
			return base.ToString () + " (Instance:" + Instance
			       + ", Type:" + Type
			       + ", Api:" + Api
			       + ", Name:" + Name + ")";
		}
	}
}
