/*
 * Keeps the ClassDefs of one replica in a Vector sorted by ordinal name, with at most one class
 * per name, and binds each added class to that replica. Every add or remove that changes the list
 * clears the replica's runtime view reference, and removing a class also removes, recursively, the
 * classes that extend it. XML Schema output is split into key constraints, element declarations
 * and complex types, each written by its own method over the whole list. For writing instances,
 * createInstanceHashtable numbers the instances that others point to and keeps the numbers in
 * _refInstances until deleteInstanceHashtable; after parsing, resolveInstanceReferences restores
 * masters, turns id strings back into Instances and builds the shared related-instance arrays.
 */
using com.quavanex.catjsystem.binarystream;
using com.quavanex.catjsystem.catjsyreplica;
using com.ms.vjsharp.cor;
using System;
using System.Runtime.InteropServices;

namespace com.quavanex.catjsystem.catjsyreplica
{
	
	[JavaInterfaces("2;com/quavanex/catjsystem/binarystream/Streamable;com/quavanex/catjsystem/catjsyreplica/IClassDefSet;")]
	
	[ComVisible(true)]
	public class ClassDefSet : Streamable, IClassDefSet
	{
		/// <summary>
		/// Kept sorted ascending by String.CompareOrdinal on names, with no two names equal.
		/// </summary>
		private java.util.Vector _classDefs;
		private Replica _replica;
		
		/* this table is only useful temporary for serialization */

        [NonSerialized]
		[JavaFlags(132)]
		public java.util.Hashtable _refInstances;
		
		[JavaFlags(4)]
		public ClassDefSet(Replica iReplica)
		{
			_classDefs = new java.util.Vector();
			_replica = iReplica;
		}
		
		/// <summary>Return the total number of ClassDefs</summary>
		public virtual int getCount()
		{
			return _classDefs.size();
		}
		
		/// <summary>Return a ClassDef by index</summary>
		
		public virtual ClassDef getItem(int iIndex)
		{
			return (ClassDef) _classDefs.elementAt(iIndex);
		}
		
		/// <summary>Return a ClassDef by name</summary>
		
		public virtual ClassDef getItem(System.String iClassName)
		{
			java.util.Enumeration elements = _classDefs.elements();
			while (elements.hasMoreElements())
			{
				ClassDef c = (ClassDef) elements.nextElement();
				// Linear scan with a case-sensitive exact match; null when no class has that name.
				if (c.getName().Equals(iClassName))
					return c;
			}
			return null;
		}
		
		/// <summary>Add a ClassDef</summary>
		
		[JavaFlags(4)]
		public virtual void  add(ClassDef iClassDef)
		{
			if (iClassDef == null)
				throw new System.ArgumentException();
			
			System.String n = iClassDef.getName();
			// A second class with an existing name is silently ignored: the one already present is
			// kept and the new one is not bound to the replica.
			if (getItem(n) != null)
				return ;
			iClassDef.setReplica(_replica);
			
			// insert the new ClassDef into the ClassDefSet preserving the order
			
			for (int i = 0; i < _classDefs.size(); i++)
			{
				// The new class goes before the first existing name not less than it; with names A
				// and C, adding B skips A at index 0 and is inserted at index 1, giving A, B, C;
				// if every name is smaller, the loop ends and the class is appended.
				if (System.String.CompareOrdinal(((ClassDef) _classDefs.elementAt(i)).getName(), n) < 0)
					continue;
				
				// insert at index i
				_classDefs.insertElementAt(iClassDef, i);
				_replica.clearRuntimeViewReference();
				return ;
			}
			_classDefs.addElement(iClassDef);
			
			_replica.clearRuntimeViewReference();
		}
		
		/// <summary>Return true if a ClassDef is present given its name</summary>
		
		public virtual bool includes(System.String iClassName)
		{
			return (indexOf(iClassName) != -1);
		}
		/// <summary>Return true if a ClassDef is present given its name</summary>
		
		public virtual bool includes(ClassDef iClassDef)
		{
			return (indexOf(iClassDef) != - 1);
		}
		
		/// <summary>Return the index of the ClassDef given its ClassDef</summary>
		
		public virtual int indexOf(ClassDef iClassDef)
		{
			// Searches with Vector.indexOf from position 0; null yields -1.
			return (iClassDef != null? _classDefs.indexOf(iClassDef, 0):-1);
		}
		
        /// <summary>Return the index of the ClassDef given its name</summary>
		
		public virtual int indexOf(System.String iClassName)
		{
			if (iClassName == null)
				return - 1;
			for (int i = 0; i < _classDefs.size(); i++)
			{
				ClassDef c = (ClassDef) _classDefs.elementAt(i);
				if (c.getName().Equals(iClassName))
					return i;
			}
			return - 1;
		}
		
		/// <summary>Remove a ClassDef by Class</summary>
		
		public virtual void  remove(ClassDef iClassDef)
		{
			int idx = indexOf(iClassDef);
			if (idx != -1)
				remove(idx);
		}
		
		/// <summary>Remove a ClassDef by name</summary>
		
		public virtual void  remove(System.String iClassName)
		{
			int idx = indexOf(iClassName);
			if (idx != -1)
				remove(idx);
		}
		
		/// <summary>Remove a CLassDef by index in classDefs</summary>
		
		public virtual void  remove(int index)
		{
			// An out-of-range index is ignored rather than reported.
			if (index < 0 || index >= _classDefs.size())
				return ;
			ClassDef iClassDef = (ClassDef) _classDefs.elementAt(index);
			
            // remove the subclasses
			java.util.Vector subClassDefs = null;
			// Extending classes are gathered before the removal and then removed by object,
			// because removing the master shifts the indexes of the classes after it.
			java.util.Enumeration elements = _classDefs.elements();
			while (elements.hasMoreElements())
			{
				ClassDef c = (ClassDef) elements.nextElement();
				if (c == iClassDef)
					continue ;
				if (c.getExtendedClassDef() == iClassDef)
				{
					if (subClassDefs == null)
						subClassDefs = new java.util.Vector();
					subClassDefs.addElement(c);
					continue ;
				}
			}
			// Each subclass removal recurses, so classes extending a subclass are removed too, and
			// each nested call clears the runtime view again.
			_classDefs.removeElementAt(index);
			
			if (subClassDefs != null)
			{
				elements = subClassDefs.elements();
				while (elements.hasMoreElements())
                    remove((ClassDef)elements.nextElement());
			}
			
			_replica.clearRuntimeViewReference();
		}
		
        /// <summary>Deserialize ClassDefSet from an ObjectInputStream</summary>
		
		public virtual void  readObject(ObjectInputStream iStream)
		{
			// Must read in the order writeObject writes: replica, then the class vector.
			_replica = (Replica) iStream.readObject();
			_classDefs = (java.util.Vector) iStream.readObject();
		}
		/// <summary>Serialize ClassDef to an ObjectOutputStream</summary>
		
		public virtual void  writeObject(ObjectOutputStream oStream)
		{
			oStream.writeObject(_replica);
			oStream.writeObject(_classDefs);
		}
		
		/* Need a parameterless constructor to read serialized class */
		[JavaFlags(4)]
		public ClassDefSet()
		{
			// Leaves _replica null until readObject runs; add and remove call into the replica, so
			// readObject must come first.
			_classDefs = new java.util.Vector();
		}

        [JavaFlags(4)]
        [JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void  marshallKeys(java.io.Writer iWriter)
		{
			java.util.Enumeration elements = _classDefs.elements();
			while (elements.hasMoreElements())
			{
				ClassDef c = (ClassDef) elements.nextElement();
				System.String qname = c.getXmlEncodedName();
				iWriter.write("<xs:key name=\"");
				iWriter.write(qname);
				iWriter.write("\">");
				iWriter.write("<xs:selector xpath=\"");
				iWriter.write(qname);
				iWriter.write("\" />");
				iWriter.write("<xs:field xpath=\"@id\" />");
				iWriter.write("</xs:key>");
				// The keyref name joins the master and extension names, so master Person and
				// extension Employee give PersonEmployee, checking each Employee @ref against the
				// Person key.
				if (c.isAnExtension())
				{
					System.String qMaster = c._master.getXmlEncodedName();
					iWriter.write("<xs:keyref name=\"");
					iWriter.write(qMaster);
					iWriter.write(qname);
					iWriter.write("\" refer=\"");
					iWriter.write(qMaster);
					iWriter.write("\">");
					iWriter.write("<xs:selector xpath=\"");
					iWriter.write(qname);
					iWriter.write("\" />");
					iWriter.write("<xs:field xpath=\"@ref\" />");
					iWriter.write("</xs:keyref>");
				}
			}
		}

        [JavaFlags(4)]
        [JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void marshallElements(java.io.Writer iWriter)
		{
			java.util.Enumeration elements = _classDefs.elements();
			while (elements.hasMoreElements())
			{
				ClassDef c = (ClassDef) elements.nextElement();
				System.String qname = c.getXmlEncodedName();
				iWriter.write("<xs:element name=\"");
				iWriter.write(qname);
				iWriter.write("\" type=\"");
				iWriter.write(qname);
				// Each class becomes an optional, repeatable element whose type is the complexType
				// of the same name.
				iWriter.write("\" minOccurs=\"0\" maxOccurs=\"unbounded\" form=\"unqualified\"/>");
			}
		}

        [JavaFlags(4)]
        [JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void marshallComplexTypes(java.io.Writer iWriter)
		{	
			java.util.Enumeration elements = _classDefs.elements();
			while (elements.hasMoreElements())
			{
				((ClassDef) elements.nextElement()).marshall(iWriter, true);
			}
		}
		
		/// <summary>Format ClassDefs into a String</summary>
		
		public override System.String ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			
			sb.Append("ClassDefs=").Append(_classDefs);
			return sb.ToString();
		}
		/// <summary>Return true if two ClassDefSets are equal</summary>
		
		public virtual bool isEqual(System.Object anotherObject)
		{
			if (anotherObject == null || !(anotherObject is ClassDefSet))
				return false;
			
			ClassDefSet that = (ClassDefSet) anotherObject;
			if (_classDefs.size() != that._classDefs.size())
				return false;
			
			for (int i = 0; i < _classDefs.size(); i++)
			{
				ClassDef c = (ClassDef) _classDefs.elementAt(i);
				ClassDef d = (ClassDef) that._classDefs.elementAt(i);
				if (!c.isEqual(d))
					return false;
			}
			return true;
		}

        [JavaFlags(4)]
		public virtual void  createInstanceHashtable()
		{
			// Collects every instance reached through composite relationships, at any depth.
			java.util.Vector orphans = new java.util.Vector();
			_refInstances = new java.util.Hashtable();
			// One counter serves all three passes, so ids are unique across the table: 0, 1, 2 and
			// so on.
			int refIdx = 0;
			java.util.Enumeration elements = _classDefs.elements();
			while (elements.hasMoreElements())
			{
				ClassDef c = (ClassDef) elements.nextElement();
				
				// walk and gather instances that have references
				AttributeDefList al = c.getAttributes();
				for (int i = 0; i < al.getCount(); i++)
				{
					AttributeDef ad = al.getItem(i);
					
					// ignore composite relationships
					if (ad.getAttributeType() == AttributeType.Relationship && !ad.isCompositionMode())
					{
						// Attribute index i is also the slot index inside each instance's values.
						bool multiValue = ad.isMultiValuated();
						
						InstanceSet refSet = c.getInstances();
						for (int j = 0; j < refSet.getCount(); j++)
						{
							Instance ins = refSet.getItem(j);
							if (ins.isDefined(i) && !ins.isCleared(i))
								if (multiValue)
								{
									// A multi-valued relationship holds an Instance array; each
									// target gets an id the first time it is seen.
									Instance[] relins = (Instance[]) ins.getValue(i);
									for (int k = 0; k < relins.Length; k++)
										if (_refInstances.get(relins[k]) == null)
											_refInstances.put(relins[k], System.Convert.ToString(refIdx++));
								}
								else
								{
									Instance relins = (Instance) ins.getValue(i);
									if (_refInstances.get(relins) == null)
										_refInstances.put(relins, System.Convert.ToString(refIdx++));
								}
						}
					}
				}
				
				// walk and gather composite instances
				
				InstanceSet insts = c.getInstances();
				for (int i = 0; i < insts.getCount(); i++)
				{
					Instance ins = insts.getItem(i);
					// Gathers composed instances for the final pass, whatever the class.
					getOrphanInstances(ins, orphans);
					
					if (!c.isAnExtension())
					{
						// Non-extension instances that carry a related array get an id so
						// extension instances can point at it with ref.
						Instance[] relins = ins._relatedInstances;
						if (relins != null && _refInstances.get(ins) == null)
							_refInstances.put(ins, System.Convert.ToString(refIdx++));
					}
				}
			}
			
			// gather related instances
			elements = orphans.elements();
			while (elements.hasMoreElements())
			{
				Instance ins = (Instance) elements.nextElement();
				// Every member of a composed instance's related array gets an id if it has none
				// yet.
				Instance[] relins = ins._relatedInstances;
				if (relins != null)
				{
					for (int j = 0; j < relins.Length; j++)
					{
						Instance k = relins[j];
						if (_refInstances.get(k) == null)
							_refInstances.put(k, System.Convert.ToString(refIdx++));
					}
				}
			}
		}

        private void getOrphanInstances(Instance iInstance, java.util.Vector iCollect)
		{
			// Walks composite relationships depth-first, adding each composed instance before its
			// own children; an instance reached twice is added twice, which the id check in the
			// caller tolerates.
			for (int i = 0; i < iInstance.getClassDef().getAttributes().getCount(); i++)
				if (iInstance.isDefined(i) && !iInstance.isCleared(i))
				{
					AttributeDef ad = iInstance.getClassDef().getAttributes().getItem(i);
					if (ad.getAttributeType() == AttributeType.Relationship && ad.isCompositionMode())
						if (ad.isMultiValuated())
						{
							Instance[] rins = ((Instance[]) iInstance.getValue(i));
							for (int j = 0; j < rins.Length; j++)
							{
								iCollect.addElement(rins[j]);
								getOrphanInstances(rins[j], iCollect);
							}
						}
						else
						{
							iCollect.addElement(iInstance.getValue(i));
							getOrphanInstances((Instance) iInstance.getValue(i), iCollect);
						}
				}
		}

        [JavaFlags(4)]
		public virtual void  deleteInstanceHashtable()
		{
			// Releases the id table once writing is done.
			_refInstances = null;
		}

        [JavaFlags(4)]
		public virtual void  resolveInstanceReferences(java.util.Vector iSubClasses, java.util.Hashtable iInstancesWithId, java.util.Hashtable iInstancesWithRef)
		{
			// fix the ClassDef extensions
			java.util.Enumeration elements = iSubClasses.elements();
			while (elements.hasMoreElements())
			{
				// Each entry is master and extension names split at the first space: "Person
				// Employee" gives index 6, master "Person" and extension "Employee".
				System.String pair = (System.String) elements.nextElement();
				int idx = pair.IndexOf(' ');
				System.String master = pair.Substring(0, idx);
				System.String extend = pair.Substring(idx + 1);
				ClassDef cm = getItem(master);
				ClassDef c = getItem(extend);
				// Set directly, so the one-level check of the ClassDef constructor does not apply
				// here.
				c._master = cm;
			}
			
			
			// fix the multivalued attributes now that we have all Instances
            elements = _classDefs.elements();
			while (elements.hasMoreElements())
			{
				ClassDef c = (ClassDef) elements.nextElement();
				AttributeDefList al = c.getAttributes();
				for (int i = 0; i < al.getCount(); i++)
				{
					AttributeDef ad = al.getItem(i);
					
					// ignore composite relationships
					if (ad.getAttributeType() == AttributeType.Relationship && !ad.isCompositionMode())
					{
						bool multiValue = ad.isMultiValuated();
						
						InstanceSet insts = c.getInstances();
						for (int j = 0; j < insts.getCount(); j++)
						{
							Instance ins = insts.getItem(j);
							if (ins.isDefined(i) && !ins.isCleared(i))
								if (multiValue)
								{
									// After parsing, relationship values hold id strings; each is
									// replaced by the Instance stored under that id, and an id not
									// in the table gives null.
									System.String[] relins = (System.String[]) ins.getValue(i);
                                	Instance[] newRelins = new Instance[relins.Length];
									for (int k = 0; k < relins.Length; k++)
										newRelins[k] = (Instance) iInstancesWithId.get(relins[k]);
									ins.setValueFromParser(i, newRelins);
								}
								else
								{
									System.String relins = (System.String) ins.getValue(i);
									Instance newRelins = (Instance) iInstancesWithId.get(relins);
									ins.setValueFromParser(i, newRelins);
								}
						}
					}
				}
			}
			
			// establish relatedInstances sets
            elements = iInstancesWithRef.keys();
			while (elements.hasMoreElements())
			{
				Instance ri = (Instance) elements.nextElement();
				// iInstancesWithRef maps each instance to the id in its ref attribute; only
				// instances of extension classes are linked to a master.
				if (ri.getClassDef().isAnExtension())
				{
					System.String i = (System.String) iInstancesWithRef.get(ri);
					Instance rm = (Instance) iInstancesWithId.get(i);
					
					// With no array yet the group is the master plus this instance, size 2, as
					// [rm, ri]; a second extension then copies those two and appends itself, size
					// 3.
					int size = (rm._relatedInstances != null ? rm._relatedInstances.Length + 1 : 2);
					Instance[] related = new Instance[size];
					if (rm._relatedInstances == null)
					{
						related[0] = rm;
						related[1] = ri;
					}
					else
					{
						System.Array.Copy(rm._relatedInstances, 0, related, 0, rm._relatedInstances.Length);
						related[related.Length - 1] = ri;
					}
					
					// broadcast the array to everyone
					for (int j = 0; j < related.Length; j++)
						related[j]._relatedInstances = related;
				}
			}
		}
	}
}
