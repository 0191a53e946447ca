/*
 * Used by a .NET formatter to resolve stored type names against the running assembly, whatever
 * assembly name was saved, so data saved under another version binds to current types. It returns
 * null for empty names, and Type.GetType yields null for unknown types.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;

public sealed class VersionDeserializationBinder : SerializationBinder 
{
  public override Type BindToType( string assemblyName, string typeName )
  {
    if ( !string.IsNullOrEmpty( assemblyName ) && !string.IsNullOrEmpty( typeName ) ) 
    {
      Type typeToDeserialize = null;

      assemblyName = Assembly.GetExecutingAssembly().FullName;

      // The following line of code returns the type.
      typeToDeserialize = Type.GetType( String.Format( "{0}, {1}", typeName, assemblyName ) );

      return typeToDeserialize;
    }

    return null;
  }
}
