namespace bravatia.cppcli.attributes.au {
    /// <summary>
    /// Applies only to assemblies, and one assembly may carry it several times.
    /// </summary>
    [System.AttributeUsage( System.AttributeTargets.Assembly, AllowMultiple = true )]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute( string ns ) { }
    }
}
