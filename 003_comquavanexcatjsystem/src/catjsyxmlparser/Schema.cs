using System;
using System.Collections;

namespace com.quavanex.catjsystem.catjsyxmlparser
{
	/// <summary>
	/// Debut d'une classe pour la validation SCHEMA
	/// </summary>
	public class Schema
	{
		/// <summary>
		/// les chaines de caractere connus par un parser xml
		/// pourront prochainement servir
		/// </summary>
		public const System.String W3CSCHEMA = "http://www.w3.org/2001/XMLSchema";
		public const System.String W3CINSTANCE = "http://www.w3.org/2001/XMLSchema-instance";
		public const System.String SCHEMAHEADER = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n";
		public static readonly System.String[] SCHEMAWORDS;
		public const int TOK_NONE = 0;
		public const int TOK_ALL = 1;
		public const int TOK_ANNOTATION = 2;
		public const int TOK_ANY = 3;
		public const int TOK_ANYATTRIBUTE = 4;
		public const int TOK_APPINFO = 5;
		public const int TOK_ATTRIBUTE = 6;
		public const int TOK_ATTRIBUTEGROUP = 7;
		public const int TOK_CHOICE = 8;
		public const int TOK_COMPLEXCONTENT = 9;
		public const int TOK_COMPLEXTYPE = 10;
		public const int TOK_DOCUMENTATION = 11;
		public const int TOK_ELEMENT = 12;
		public const int TOK_ENUMERATION = 13;
		public const int TOK_EXTENSION = 14;
		public const int TOK_FIELD = 15;
		public const int TOK_FRACTIONDIGITS = 16;
		public const int TOK_GROUP = 17;
		public const int TOK_IMPORT = 18;
		public const int TOK_INCLUDE = 19;
		public const int TOK_KEY = 20;
		public const int TOK_KEYREF = 21;
		public const int TOK_LENGTH = 22;
		public const int TOK_LIST = 23;
		public const int TOK_MAXEXCLUSIVE = 24;
		public const int TOK_MAXINCLUSIVE = 25;
		public const int TOK_MAXLENGTH = 26;
		public const int TOK_MINEXCLUSIVE = 27;
		public const int TOK_MININCLUSIVE = 28;
		public const int TOK_MINLENGTH = 29;
		public const int TOK_NOTATION = 30;
		public const int TOK_PATTERN = 31;
		public const int TOK_REDEFINE = 32;
		public const int TOK_RESTRICTION = 33;
		public const int TOK_SCHEMA = 34;
		public const int TOK_SELECTOR = 35;
		public const int TOK_SEQUENCE = 36;
		public const int TOK_SIMPLECONTENT = 37;
		public const int TOK_SIMPLETYPE = 38;
		public const int TOK_TOTALDIGITS = 39;
		public const int TOK_UNION = 40;
		public const int TOK_UNIQUE = 41;
		public const int TOK_WHITESPACE = 42;
		public const int TOK_GENAPP = 43;
		public const int TOK_VERSION = 44;
		public const int TOK_GENDATE = 45;
		/// <summary>
		/// l'arbre du schema qui dit quelles sont les balises autorisees
		/// </summary>
		public static java.util.Hashtable schemaTree;
		
		/// <summary>
		/// renvoie le token associe a une chaine donnee
		/// </summary>
		public static int getSchemaToken(System.String iSchemaWord, int iPreviousToken)
		{
			int[] sublist = (int[]) (Schema.schemaTree.get(iSchemaWord));
			if (sublist == null)
			{
				if (iPreviousToken == Schema.TOK_NONE || iPreviousToken == Schema.TOK_DOCUMENTATION)
					return Schema.TOK_NONE;
				else
					throw new ParserException("Unexpected tag " + iSchemaWord);
			}
			int current_token = sublist[0];
			for (int i = 1; i < sublist.Length; i++)
				if (sublist[i] == iPreviousToken)
					return current_token;
			throw new ParserException(iSchemaWord + " cannot be child of " + Schema.SCHEMAWORDS[iPreviousToken]);
		}
		
		public Schema()
		{
		}
		
		/// <summary>
		/// renvoie un clone
		/// </summary>
		
		public virtual System.Object  MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			System.Object newobj = base.MemberwiseClone();
			return newobj;
		}
		/// <summary>
		/// renvoie une chaine qui represente l'objet
		/// </summary>
		
		public override System.String ToString()
		{
			System.String str = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			return str;
		}
	}
}
