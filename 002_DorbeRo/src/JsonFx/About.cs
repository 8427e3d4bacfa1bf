using System;
using System.Reflection;

namespace JsonFx
{
	/// <summary>
	/// Encapsulates various metadata about a specific build of a JsonFx library.
	/// </summary>
	public sealed class About
	{
		#region Constants

		public static readonly About Fx = new About(typeof(About).Assembly);

		#endregion Constants

		#region Constructors

		/// <summary>
		/// Each attribute is looked up on its own, so a missing one yields an empty string rather
		/// than null while the others still fill in.
		/// </summary>
		public About(Assembly assembly)
		{
			AssemblyName assemblyName = assembly.GetName();

			// FullName is the assembly's display name, with version, culture and public key token;
			// Name is the simple name alone.
			this.FullName = assembly.FullName;
			this.Version = assemblyName.Version;
			this.Name = assemblyName.Name;

			AssemblyCopyrightAttribute attrCopy = Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
			this.Copyright = (attrCopy != null) ? attrCopy.Copyright : String.Empty;

			AssemblyDescriptionAttribute attrDesc = Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute)) as AssemblyDescriptionAttribute;
			this.Description = (attrDesc != null) ? attrDesc.Description : String.Empty;

			AssemblyTitleAttribute attrTitle = Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute)) as AssemblyTitleAttribute;
			this.Title = (attrTitle != null) ? attrTitle.Title : String.Empty;

			AssemblyCompanyAttribute attrCompany = Attribute.GetCustomAttribute(assembly, typeof(AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;
			this.Company = (attrCompany != null) ? attrCompany.Company : String.Empty;

			AssemblyConfigurationAttribute attrConfig = Attribute.GetCustomAttribute(assembly, typeof(AssemblyConfigurationAttribute)) as AssemblyConfigurationAttribute;
			this.Configuration = (attrConfig != null) ? attrConfig.Configuration : String.Empty;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Public readonly fields rather than properties, fixed for the life of the instance.
		/// </summary>
		public readonly Version Version;
		public readonly string FullName;
		public readonly string Name;
		public readonly string Configuration;
		public readonly string Copyright;
		public readonly string Title;
		public readonly string Description;
		public readonly string Company;

		#endregion Properties
	}
}
