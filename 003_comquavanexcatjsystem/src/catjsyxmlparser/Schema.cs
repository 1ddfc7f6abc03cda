/*
 * Checks how XML Schema tags may nest. Each known tag word maps to a token and to the tokens of
 * the tags allowed to contain it. The static constructor fills SCHEMAWORDS first and then
 * schemaTree through addWord, so every table entry is keyed by the word at its token's index. A
 * parser passes each tag name and the token of the enclosing tag to getSchemaToken. That call
 * returns the tag's token, or throws ParserException when the tag may not sit there. All of this
 * state is static and shared by every caller.
 */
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
		/// <summary>
		/// The XML declaration, with its trailing newline, kept as a ready-made first line of
		/// schema text.
		/// </summary>
		public const System.String SCHEMAHEADER = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n";
		/// <summary>
		/// Tag words indexed by token, so SCHEMAWORDS[TOK_ELEMENT] is "element". Index 0 (TOK_NONE)
		/// holds an empty string, so an error naming TOK_NONE as the parent ends in an empty name.
		/// </summary>
		public static readonly System.String[] SCHEMAWORDS;
		/// <summary>
		/// Each TOK_ value is an index into SCHEMAWORDS. Adding a token means inserting its word at
		/// the same position of the array built in the static constructor.
		/// </summary>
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
		/// <summary>
		/// These three tokens are words beyond the XML Schema vocabulary. The table accepts them
		/// only under appinfo.
		/// </summary>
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
			// Each table entry holds the word's token at index 0, followed by the tokens of its
			// allowed parents.
			int[] sublist = (int[]) (Schema.schemaTree.get(iSchemaWord));
			if (sublist == null)
			{
				// An unknown word is let through as TOK_NONE when there is no enclosing schema
				// tag, or when it sits inside documentation, where free content is expected.
				// Anywhere else it is an error.
				if (iPreviousToken == Schema.TOK_NONE || iPreviousToken == Schema.TOK_DOCUMENTATION)
					return Schema.TOK_NONE;
				else
					throw new ParserException("Unexpected tag " + iSchemaWord);
			}
			int current_token = sublist[0];
			// Linear scan of the parents. For example, "element" under a sequence finds entry {12,
			// 1, 8, 34, 36}, matches 36 at index 4 and returns 12.
			for (int i = 1; i < sublist.Length; i++)
				if (sublist[i] == iPreviousToken)
					return current_token;
			// Reached when the word is known but the previous token is not among its parents. This
			// includes the word "schema" itself, whose entry lists no parents.
			throw new ParserException(iSchemaWord + " cannot be child of " + Schema.SCHEMAWORDS[iPreviousToken]);
		}
		
		public Schema()
		{
		}
		
		/// <summary>
		/// remplit la table des mots du schema: pour chaque mot, son token puis les tokens des
		/// balises qui peuvent le contenir
		/// </summary>
		static Schema()
		{
			// Filled before any addWord call, because addWord uses SCHEMAWORDS[token] as the table
			// key.
			SCHEMAWORDS = new System.String[]{"", "all", "annotation", "any", "anyAttribute", "appinfo", "attribute", "attributeGroup", "choice", "complexContent", "complexType", "documentation", "element", "enumeration", "extension", "field", "fractionDigits", "group", "import", "include", "key", "keyref", "length", "list", "maxExclusive", "maxInclusive", "maxLength", "minExclusive", "minInclusive", "minLength", "notation", "pattern", "redefine", "restriction", "schema", "selector", "sequence", "simpleContent", "simpleType", "totalDigits", "union", "unique", "whiteSpace", "genApp", "version", "genDate"};
			schemaTree = new java.util.Hashtable();
			// annotation may sit in every schema tag except itself, appinfo and documentation
			int[] annotationParents = new int[39];
			for (int token = TOK_ALL, i = 0; token <= TOK_WHITESPACE; token++)
				if (token != TOK_ANNOTATION && token != TOK_APPINFO && token != TOK_DOCUMENTATION)
					annotationParents[i++] = token;
			addWord(TOK_ANNOTATION, annotationParents);
			addWord(TOK_ALL, new int[]{TOK_COMPLEXTYPE, TOK_EXTENSION, TOK_GROUP, TOK_RESTRICTION});
			addWord(TOK_ANY, new int[]{TOK_CHOICE, TOK_SEQUENCE});
			addWord(TOK_ANYATTRIBUTE, new int[]{TOK_ATTRIBUTEGROUP, TOK_COMPLEXTYPE, TOK_EXTENSION, TOK_RESTRICTION});
			addWord(TOK_APPINFO, new int[]{TOK_ANNOTATION});
			addWord(TOK_ATTRIBUTE, new int[]{TOK_ATTRIBUTEGROUP, TOK_COMPLEXTYPE, TOK_EXTENSION, TOK_RESTRICTION, TOK_SCHEMA});
			addWord(TOK_ATTRIBUTEGROUP, new int[]{TOK_ATTRIBUTEGROUP, TOK_COMPLEXTYPE, TOK_EXTENSION, TOK_REDEFINE, TOK_RESTRICTION, TOK_SCHEMA});
			addWord(TOK_CHOICE, new int[]{TOK_CHOICE, TOK_COMPLEXTYPE, TOK_EXTENSION, TOK_GROUP, TOK_RESTRICTION, TOK_SEQUENCE});
			addWord(TOK_COMPLEXCONTENT, new int[]{TOK_COMPLEXTYPE});
			addWord(TOK_COMPLEXTYPE, new int[]{TOK_ELEMENT, TOK_REDEFINE, TOK_SCHEMA});
			addWord(TOK_DOCUMENTATION, new int[]{TOK_ANNOTATION});
			addWord(TOK_ELEMENT, new int[]{TOK_ALL, TOK_CHOICE, TOK_SCHEMA, TOK_SEQUENCE});
			addWord(TOK_EXTENSION, new int[]{TOK_COMPLEXCONTENT, TOK_SIMPLECONTENT});
			addWord(TOK_FIELD, new int[]{TOK_KEY, TOK_KEYREF, TOK_UNIQUE});
			addWord(TOK_GROUP, new int[]{TOK_CHOICE, TOK_COMPLEXTYPE, TOK_EXTENSION, TOK_REDEFINE, TOK_RESTRICTION, TOK_SCHEMA, TOK_SEQUENCE});
			addWord(TOK_IMPORT, new int[]{TOK_SCHEMA});
			addWord(TOK_INCLUDE, new int[]{TOK_SCHEMA});
			addWord(TOK_KEY, new int[]{TOK_ELEMENT});
			addWord(TOK_KEYREF, new int[]{TOK_ELEMENT});
			addWord(TOK_LIST, new int[]{TOK_SIMPLETYPE});
			addWord(TOK_NOTATION, new int[]{TOK_SCHEMA});
			addWord(TOK_REDEFINE, new int[]{TOK_SCHEMA});
			addWord(TOK_RESTRICTION, new int[]{TOK_COMPLEXCONTENT, TOK_SIMPLECONTENT, TOK_SIMPLETYPE});
			// the root tag has no parent: it is recognised by the parsers before any lookup
			addWord(TOK_SCHEMA, new int[0]);
			addWord(TOK_SELECTOR, new int[]{TOK_KEY, TOK_KEYREF, TOK_UNIQUE});
			addWord(TOK_SEQUENCE, new int[]{TOK_CHOICE, TOK_COMPLEXTYPE, TOK_EXTENSION, TOK_GROUP, TOK_RESTRICTION, TOK_SEQUENCE});
			addWord(TOK_SIMPLECONTENT, new int[]{TOK_COMPLEXTYPE});
			addWord(TOK_SIMPLETYPE, new int[]{TOK_ATTRIBUTE, TOK_ELEMENT, TOK_LIST, TOK_REDEFINE, TOK_RESTRICTION, TOK_SCHEMA, TOK_UNION});
			addWord(TOK_UNION, new int[]{TOK_SIMPLETYPE});
			addWord(TOK_UNIQUE, new int[]{TOK_ELEMENT});
			// the facets only restrict a simple type
			int[] facets = new int[]{TOK_ENUMERATION, TOK_FRACTIONDIGITS, TOK_LENGTH, TOK_MAXEXCLUSIVE, TOK_MAXINCLUSIVE, TOK_MAXLENGTH, TOK_MINEXCLUSIVE, TOK_MININCLUSIVE, TOK_MINLENGTH, TOK_PATTERN, TOK_TOTALDIGITS, TOK_WHITESPACE};
			// Each facet gets its own entry, with restriction as its only parent.
			for (int i = 0; i < facets.Length; i++)
				addWord(facets[i], new int[]{TOK_RESTRICTION});
			// the generator information written under appinfo by CATXmlApplication.getXsd
			addWord(TOK_GENAPP, new int[]{TOK_APPINFO});
			addWord(TOK_VERSION, new int[]{TOK_APPINFO});
			addWord(TOK_GENDATE, new int[]{TOK_APPINFO});
		}
		
		/// <summary>
		/// Builds the entry {token, parents...} and stores it under the token's word. A second call
		/// for the same token replaces the earlier entry rather than merging the parents.
		/// </summary>
		private static void addWord(int token, int[] parents)
		{
			int[] entry = new int[parents.Length + 1];
			entry[0] = token;
			java.lang.System.arraycopy(parents, 0, entry, 1, parents.Length);
			schemaTree.put(SCHEMAWORDS[token], entry);
		}
		
		/// <summary>
		/// renvoie un clone
		/// </summary>
		
		public virtual System.Object  MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			// The returned object is the shallow copy from base.MemberwiseClone; the result of the
			// ObjectImpl.clone call is not used.
			System.Object newobj = base.MemberwiseClone();
			return newobj;
		}
		/// <summary>
		/// renvoie une chaine qui represente l'objet
		/// </summary>
		
		public override System.String ToString()
		{
			// The text is whatever ObjectImpl.jloToString produces for this object.
			System.String str = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			return str;
		}
	}
}
