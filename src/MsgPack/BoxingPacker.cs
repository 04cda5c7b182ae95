/*
 * Converts between boxed .NET values and MessagePack bytes through MsgPackWriter and
 * MsgPackReader. Packing walks the object recursively and handles null, the listed primitive
 * types, IDictionary and arrays, with arrays of KeyValuePair written as maps. Anything else,
 * strings included, throws NotSupportedException. Unpacking reads one value and builds object[]
 * for arrays, Dictionary<object, object> for maps and byte[] for raw data, so callers decode
 * strings themselves.
 */
using System;
using System.IO;
using System.Reflection;


namespace MsgPack
{
	public class BoxingPacker
	{
		private static Type KeyValuePairDefinitionType;

		static BoxingPacker()
		{
			// This is the open definition KeyValuePair<,>, so an array of any KeyValuePair<K, V>
			// matches it.
			KeyValuePairDefinitionType = typeof( System.Collections.Generic.KeyValuePair<object, object> ).GetGenericTypeDefinition();
		}
		
		public void Pack( Stream strm, object o )
		{
			var packer = new MsgPackWriter( strm );
			Pack( packer, o );
		}

		public byte[] Pack( object o )
		{
			// The bytes are copied out before the stream is disposed.
			using( var ms = new MemoryStream() )
			{
				Pack( ms, o );
				return ms.ToArray();
			}
		}

		private void Pack( MsgPackWriter writer, object o )
		{
			if( o == null )
			{
				writer.WriteNil();
				return;
			}

			var type = o.GetType();

			if( type.IsPrimitive )
			{
				// Each value is cast back to its exact type so the matching writer overload is
				// chosen. Char, IntPtr and UIntPtr are also primitive and reach the throw.
				if( type.Equals( typeof( Int32 ) ) )
					writer.Write( ( int )o );
				else if( type.Equals( typeof( UInt32 ) ) )
					writer.Write( ( uint )o );
				else if( type.Equals( typeof( Single ) ) )
					writer.Write( ( float )o );
				else if( type.Equals( typeof( Double ) ) )
					writer.Write( ( double )o );
				else if( type.Equals( typeof( Int64 ) ) )
					writer.Write( ( long )o );
				else if( type.Equals( typeof( UInt64 ) ) )
					writer.Write( ( ulong )o );
				else if( type.Equals( typeof( Boolean ) ) )
					writer.Write( ( bool )o );
				else if( type.Equals( typeof( Byte ) ) )
					writer.Write( ( byte )o );
				else if( type.Equals( typeof( SByte ) ) )
					writer.Write( ( sbyte )o );
				else if( type.Equals( typeof( Int16 ) ) )
					writer.Write( ( short )o );
				else if( type.Equals( typeof( UInt16 ) ) )
					writer.Write( ( ushort )o );
				else
					throw new NotSupportedException();
				return;
			}

			// Dictionaries are checked before arrays. Each key and value is packed recursively, in
			// the dictionary's enumeration order.
			var dic = o as System.Collections.IDictionary;
			if( dic != null )
			{
				writer.WriteMapHeader( dic.Count );
				foreach( System.Collections.DictionaryEntry elem in dic )
				{
					this.Pack( writer, elem.Key );
					this.Pack( writer, elem.Value );
				}
				return;
			}

			if( type.IsArray )
			{
				var arry = ( Array )o;
				var ety = type.GetElementType();
				// For example, a KeyValuePair<string, int>[] of length 2 writes a map header of 2,
				// then each Key and Value read through reflection.
				if( ety.IsGenericType && ety.GetGenericTypeDefinition().Equals( KeyValuePairDefinitionType ) )
				{
					var p_k = ety.GetProperty( "Key" );
					var p_v = ety.GetProperty( "Value" );
					writer.WriteMapHeader( arry.Length );
					for( int i = 0; i < arry.Length; i++ )
					{
						var elem = arry.GetValue( i );
						this.Pack( writer, p_k.GetValue( elem, null ) );
						this.Pack( writer, p_v.GetValue( elem, null ) );
					}
				}
				else
				{
					writer.WriteArrayHeader( arry.Length );
					for( int i = 0; i < arry.Length; i++ )
					{
						this.Pack( writer, arry.GetValue( i ) );
					}
				}
				return;
			}
			throw new NotSupportedException();
		}

		
		public object Unpack( Stream strm )
		{
			var unpacker = new MsgPackReader( strm );
			return Unpack( unpacker );
		}

		public object Unpack( byte[] buf, int offset, int size )
		{
			// Only the given slice is read, and only its first value is decoded, so any bytes
			// after it are ignored.
			using( var ms = new MemoryStream( buf, offset, size ) )
			{
				return Unpack( ms );
			}
		}

		public object Unpack( byte[] buf )
		{
			return Unpack( buf, 0, buf.Length );
		}
		

		private object Unpack( MsgPackReader reader )
		{
			// Running out of input throws FormatException, as does an unknown type prefix after
			// the switch.
			if( !reader.Read() )
				throw new System.FormatException();

			switch( reader.Type )
			{
				case TypePrefixes.Int8:
				case TypePrefixes.Int16:
				case TypePrefixes.Int32:
				case TypePrefixes.NegativeFixNum:
				case TypePrefixes.PositiveFixNum:
					return reader.ValueSigned;

				case TypePrefixes.Int64:
					return reader.ValueSigned64;
					

				case TypePrefixes.UInt8:
				case TypePrefixes.UInt16:
				case TypePrefixes.UInt32:
					return reader.ValueUnsigned;

				case TypePrefixes.UInt64:
					return reader.ValueUnsigned64;

						
				case TypePrefixes.True:
					return true;

				case TypePrefixes.False:
					return false;

				case TypePrefixes.Float:
					return reader.ValueFloat;

				case TypePrefixes.Double:
					return reader.ValueDouble;
						
				case TypePrefixes.Nil:
					return null;

				case TypePrefixes.Raw16:
				case TypePrefixes.Raw32:
				case TypePrefixes.FixRaw:
				{
					// reader.Length is the byte count of the raw value.
					var ret = new byte[ reader.Length ];
					reader.ReadValueRaw( ret, 0, ret.Length );
					return ret;
				}

				case TypePrefixes.Array16:
				case TypePrefixes.Array32:
				case TypePrefixes.FixArray:
				{
					var ret = new object[ ( int )reader.Length ];
					for( int i = 0; i < ret.Length; i++ )
						ret[i] = this.Unpack( reader );
						
					return ret;
				}

				case TypePrefixes.Map16:
				case TypePrefixes.Map32:
				case TypePrefixes.FixMap:
				{
					// Add throws on a duplicate key, and on a nil key, which unpacks to null. Raw
					// keys are byte arrays that compare by reference, so two equal raw keys do not
					// collide.
					var ret = new System.Collections.Generic.Dictionary<object, object>( ( int )reader.Length );
					var count = ( int )reader.Length;
					for( int i = 0; i < count; i++ )
					{
						var k = this.Unpack( reader );
						var v = this.Unpack( reader );
						ret.Add( k, v );
					}
						
					return ret;
				}
			}
				
			throw new System.FormatException();
		}
	}
}
