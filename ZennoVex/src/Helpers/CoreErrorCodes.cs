namespace ZennoVex.Helpers
{
    /// <summary>
    /// Error texts of the helpers; the caller appends the name of the type concerned.
    /// </summary>
    public static class CoreErrorCodes
    {
        public const string SERIALIZABLE_ERROR_KEY_MISSING_SHOULD_IMPLEMENT_ICUSTOMXMLSERIALIZABLE = "The XML serialized is empty; the class should implement ICustomXMLSerializable: ";
    }
}
