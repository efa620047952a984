/*
 * Reads an assembly's identity and descriptive attributes once, at construction, into read-only
 * fields. The static Fx instance describes the assembly that defines About itself. Any descriptive
 * attribute the assembly lacks is stored as an empty string rather than null, so every string
 * field can be read without a null check.
 */
using System;
using System.Reflection;

namespace JsonFx
{
    public sealed class About
    {
        #region Fields

        public readonly Version Version;

        /// <summary>
        /// FullName is the assembly's display name, including version and culture; Name is the
        /// simple name only.
        /// </summary>
        public readonly string FullName;
        public readonly string Name;

        public readonly string Configuration;
        public readonly string Copyright;
        public readonly string Title;
        public readonly string Description;
        public readonly string Company;

        #endregion Fields

        #region Init

        /// <summary>
        /// Attribute.GetCustomAttribute returns null when the assembly lacks the attribute. The
        /// as-cast followed by the null test turns that case into String.Empty for each of the five
        /// descriptive fields.
        /// </summary>
        public About(Assembly assembly)
        {
            AssemblyName assm = assembly.GetName();

            this.FullName = assembly.FullName;

            this.Version = assm.Version;
            this.Name = assm.Name;

            AssemblyCopyrightAttribute copyright = Attribute.GetCustomAttribute(
                assembly, typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
            this.Copyright = (copyright != null) ?
                copyright.Copyright : String.Empty;

            AssemblyDescriptionAttribute description = Attribute.GetCustomAttribute(
                assembly, typeof(AssemblyDescriptionAttribute)) as AssemblyDescriptionAttribute;
            this.Description = (description != null) ?
                description.Description : String.Empty;

            AssemblyTitleAttribute title = Attribute.GetCustomAttribute(
                assembly, typeof(AssemblyTitleAttribute)) as AssemblyTitleAttribute;
            this.Title = (title != null) ?
                title.Title : String.Empty;

            AssemblyCompanyAttribute company = Attribute.GetCustomAttribute(
                assembly, typeof(AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;
            this.Company = (company != null) ?
                company.Company : String.Empty;

            AssemblyConfigurationAttribute config = Attribute.GetCustomAttribute(
                assembly, typeof(AssemblyConfigurationAttribute)) as AssemblyConfigurationAttribute;
            this.Configuration = (config != null) ?
                config.Configuration : String.Empty;
        }

        #endregion Init

        #region Properties

        /// <summary>
        /// Built once, when the class is first initialized, so later reads of Fx do no further
        /// reflection.
        /// </summary>
        public static readonly About Fx = new About(typeof(About).Assembly);

        #endregion Properties
    }
}
