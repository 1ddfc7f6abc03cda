/*
 * Represents one named class definition of a replica: its attribute definitions, its instances, an
 * optional master class it extends, and free documentation text. Extension is one level deep, and
 * instances of an extending class are built on top of a reference instance of the master class.
 * Serialization writes the Element data, then the replica, the attribute list and the master, then
 * the instance set; readObject reads in that same order. marshall emits either an XML Schema
 * complexType describing the class or the instance data, depending on its flag.
 */
using com.quavanex.catjsystem.binarystream;
using com.quavanex.catjsystem.catjsyreplica;
using com.ms.vjsharp.cor;
using System;
using System.Runtime.InteropServices;

namespace com.quavanex.catjsystem.catjsyreplica
{
	
	[JavaInterfaces("2;com/quavanex/catjsystem/binarystream/Streamable;com/quavanex/catjsystem/catjsyreplica/IClassDef;")]	
	[ComVisible(true)]
	public class ClassDef : Element, Streamable, IClassDef
	{
		/// <summary>
		/// Set by ClassDefSet.add when the class is added to a set, and restored by readObject.
		/// </summary>
		private Replica _replica;
		[JavaFlags(4)]
		public virtual void  setReplica(Replica iReplica)
		{
			_replica = iReplica;
		}
		public virtual Replica getReplica()
		{
			return _replica;
		}
		
		private AttributeDefList _attributeDefList;
		private InstanceSet _instanceSet;
		
		/// <summary>
		/// Null means this class extends nothing; set by the two-argument constructor, readObject,
		/// or ClassDefSet.resolveInstanceReferences.
		/// </summary>
		[JavaFlags(4)]
		public ClassDef _master;
		
		private System.String _documentation;
		
		[JavaFlags(4)]
		public ClassDef(System.String iClassName)
		{
			// Both collections are bound to this ClassDef before the name is set, so they exist
			// even for an unnamed class.
			_attributeDefList = new AttributeDefList(this);
			_instanceSet = new InstanceSet(this);
			
			base.setName(iClassName);
		}
		
		[JavaFlags(4)]
		public ClassDef(System.String iClassName, ClassDef iMaster):base()
		{
			_attributeDefList = new AttributeDefList(this);
			_instanceSet = new InstanceSet(this);
			
			base.setName(iClassName);
			// Only one level of extension is allowed: a master that itself has a master is
			// rejected, so A extends B extends C cannot be built here.
			if (iMaster.isAnExtension())
				throw new System.ArgumentException(iClassName + " cannot be an extension of " + iMaster.getName() + " which is an extension");
			
			_master = iMaster;
		}
		
		/// <summary>Return the zero or more AttributeDefs this ClassDef has</summary>
		public virtual AttributeDefList getAttributes()
		{
			return _attributeDefList;
		}
		/// <summary>Return the zero or more Instances belonging to this ClassDef</summary>
		public virtual InstanceSet getInstances()
		{
			return _instanceSet;
		}
		
		/// <summary>Create a new Instance of this ClassDef</summary>
		
		public virtual Instance createInstance()
		{
			Instance i = new Instance();
			_instanceSet.add(i);
			return i;
		}
		
		/// <summary>Create a new Instance of this ClassDef on the ref Instance</summary>
		
		public virtual Instance createInstance(Instance iRefInstance)
		{
			if (!isAnExtension())
				throw new System.ArgumentException("ClassDef does not extend any ClassDef");
			
			// The reference instance must belong exactly to the master class, compared by
			// reference, not just to a class with the same name.
			if (iRefInstance.getClassDef() != getExtendedClassDef())
				throw new System.ArgumentException(iRefInstance.getClassDef().getName() + " does not extend any " + getExtendedClassDef().getName());
			Instance i = new Instance(iRefInstance);
			_instanceSet.add(i);
			return i;
		}
		
		/// <summary>Return the boolean status of the ClassDef</summary>
		public virtual bool isAnExtension()
		{
			return (_master != null);
		}
		/// <summary>Return the master (ClassDef) of the ClassDef</summary>
		public virtual ClassDef getExtendedClassDef()
		{
			return _master;
		}
		
		/// <summary>Serialize ClassDef to an ObjectOutputStream</summary>
		
		public override void  writeObject(ObjectOutputStream oStream)
		{
			base.writeObject(oStream);
			
			oStream.writeObject(_replica);
			oStream.writeObject(_attributeDefList);
			oStream.writeObject(_master);
			
			// The instance set is written through its own writeObject rather than as an object, so
			// the reader must build it first, as readObject does.
			_instanceSet.writeObject(oStream);
		}
		/// <summary>Deserialize ClassDef from an ObjectInputStream</summary>
		
		public override void  readObject(ObjectInputStream iStream)
		{
			base.readObject(iStream);
			
			_replica = (Replica) iStream.readObject();
			_attributeDefList = (AttributeDefList) iStream.readObject();
			_master = (ClassDef) iStream.readObject();
			
			// A fresh set bound to this ClassDef is created before its contents are read,
			// replacing the one made by the constructor.
			_instanceSet = new InstanceSet(this);
			_instanceSet.readObject(iStream);
		}
		
		/* Need a parameterless constructor to read serialized class */
		[JavaFlags(4)]
		public ClassDef()
		{
			// Name, replica and master stay unset until readObject fills them.
			_attributeDefList = new AttributeDefList(this);
			_instanceSet = new InstanceSet(this);
		}
		
		/// <summary>Format the ClassDef into a String</summary>
		
		public override System.String ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			
			sb.Append("ClassDef ").Append(base.ToString()).Append(' ').Append(_attributeDefList).Append(' ').Append(_instanceSet);
			
			return sb.ToString();
		}
		/// <summary>Return true if two ClassDefs are equal, i.e. have the same property values</summary>
		
		public override bool isEqual(System.Object anotherObject)
		{
			if (anotherObject == null || !(anotherObject is ClassDef))
				return false;
			
			ClassDef that = (ClassDef) anotherObject;
			
			if (!base.isEqual(that))
				return false;
			
			// Only checks that both or neither are extensions, not that they extend the same
			// master; replica and documentation are not compared.
			if (isAnExtension() != that.isAnExtension())
				return false;
			
			if (!_attributeDefList.isEqual(that._attributeDefList))
				return false;
			
			if (!_instanceSet.isEqual(that._instanceSet))
				return false;
			
			return true;
		}

        [JavaFlags(4)]
        [JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void  marshall(java.io.Writer iWriter, bool bSchema)
		{            
			// True writes the schema type for this class; false writes its instances.
			if (bSchema)
			{
				iWriter.write("<xs:complexType name=\"");
				iWriter.write(getXmlEncodedName());
                iWriter.write("\" mixed=\"true\">");
				
				base.marshall(iWriter);
				
				iWriter.write("<xs:sequence>");
				
				_attributeDefList.marshall(iWriter);
				
				iWriter.write("</xs:sequence>");
				// Every type gets an optional id attribute; extension types also get a ref
				// attribute, which ClassDefSet.marshallKeys ties to the master's id through a
				// keyref.
				iWriter.write("<xs:attribute name=\"id\" type=\"xs:NMTOKEN\" use=\"optional\" form=\"unqualified\"/>");
				if (isAnExtension())
					iWriter.write("<xs:attribute name=\"ref\" type=\"xs:NMTOKEN\" use=\"optional\" form=\"unqualified\"/>");
				
				iWriter.write("</xs:complexType>");
			}
			else
				_instanceSet.marshall(iWriter);
		}
		
		/* documentation */
		[JavaFlags(4)]
		public virtual void  setDocumentation(System.String documentation)
		{
			_documentation = documentation;
		}

        public virtual System.String getDocumentation()
		{
			return _documentation;
		}
	}
}
