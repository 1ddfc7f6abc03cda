/*
 * Keeps an ordered list of the instances of one class definition. add binds each instance to that
 * class definition, and incrementSize and removeAt pass changes to the attribute list on to every
 * instance. Removing an instance also updates the groups it belongs to. The set can be streamed as
 * a count followed by its items, and written as XML with id and ref attributes taken from the
 * replica's _refInstances table.
 */
namespace com.quavanex.catjsystem.catjsyreplica
{
    using System;

    [com.ms.vjsharp.cor.JavaInterfaces("2;com/quavanex/catjsystem/binarystream/Streamable;com/quavanex/catjsystem/catjsyreplica/IInstanceSet;")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class InstanceSet : com.quavanex.catjsystem.binarystream.Streamable, IInstanceSet
    {
        private com.quavanex.catjsystem.catjsyreplica.ClassDef _classDef;
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public java.util.List _items;
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public InstanceSet(com.quavanex.catjsystem.catjsyreplica.ClassDef iClassDef)
            : base()
        {
            _items = new java.util.ArrayList();
            _classDef = iClassDef;
        }

        public virtual int getCount()
        {
            return _items.size();
        }

        /// <summary>
        /// Calls setClassDef after adding, which replaces the instance's slots with fresh null
        /// ones, so any values set before add are lost.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void add(com.quavanex.catjsystem.catjsyreplica.Instance iInstance)
        {
            if (iInstance == null)
            {
                throw new java.lang.IllegalArgumentException();
            }
            _items.add(iInstance);
            iInstance.setClassDef(_classDef);
        }

        public virtual com.quavanex.catjsystem.catjsyreplica.Instance getItem(int iIndex)
        {
            return (com.quavanex.catjsystem.catjsyreplica.Instance)_items.get(iIndex);
        }

        public virtual int indexOf(com.quavanex.catjsystem.catjsyreplica.Instance instance)
        {
            return _items.indexOf(instance);
        }
        
        /// <summary>
        /// An instance not in the set gives index -1, which the index overload ignores.
        /// </summary>
        public virtual void remove(Instance instance)
        {
            remove(indexOf(instance));
        }

        /// <summary>
        /// An index out of range is ignored silently. When the class definition is not an
        /// extension, every other member of the removed instance's group is removed from the set of
        /// its own class definition. Otherwise the instance is taken out of its group: a two-member
        /// group has its first member's group link set to null, and a larger group is rebuilt
        /// without it on every remaining member.
        /// </summary>
        public virtual void remove(int index)
        {
            Boolean checkit = true;
            if (index < 0 || index >= _items.size()) { return;}
            Instance i = (Instance)_items.get(index);
            // XOR with true negates isAnExtension(), so this branch runs for class definitions
            // that are not extensions.
            if (_classDef.isAnExtension() ^ checkit)
            {
                Instance[] relatedInstances = i._relatedInstances;
                if (relatedInstances != null)
                {
                    for (int j = 0; j < relatedInstances.Length; j++)
                    {
                        if (relatedInstances[j] == i)
                        {
                            continue;
                        }
                        relatedInstances[j].getClassDef().getInstances().remove(relatedInstances[j]);
                    }
                }
            }
            else
            {
                Instance[] relatedInstances = i._relatedInstances;
                if (relatedInstances.Length == 2)
                {
                    relatedInstances[0]._relatedInstances = null;
                }
                else
                {
                    Instance[] instances = null;
                    int k = 0;
                    int l = relatedInstances.Length - 1;
                    if (l < 0)
                    {
                        throw new java.lang.NegativeArraySizeException();
                    }
                    instances = new Instance[l];

                    for (int j = 0; j < relatedInstances.Length; j++)
                    {
                        if (relatedInstances[j] == i)
                        {
                            continue;
                        }
                        instances[k++] = relatedInstances[j];
                    }
                    // Every remaining member is repointed to the shorter array so that they all
                    // still share one array.
                    for (int j = 0; j < instances.Length; j++)
                    {
                        instances[j]._relatedInstances = instances;
                    }
                }
            }
            _items.remove(index);
        }

        /// <summary>
        /// Removes from the end so that the indices still to be visited stay valid while items are
        /// removed.
        /// </summary>
        public virtual void removeAll()
        {
            for (int i = _items.size() - 1; i >= 0; i--)
            {
                remove(i);
            }
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void readObject(com.quavanex.catjsystem.binarystream.ObjectInputStream iStream)
        {
            int i = iStream.readInt();
            for (int j = 0; j < i; j++)
            {
                _items.add(iStream.readObject());
            }
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void writeObject(com.quavanex.catjsystem.binarystream.ObjectOutputStream oStream)
        {
            int i = _items.size();
            oStream.writeInt(i);
            for (int j = 0; j < i; j++)
            {
                oStream.writeObject(_items.get(j));
            }
        }

        /// <summary>
        /// Concatenates each item's text with no separator between items.
        /// </summary>
        public override System.String ToString()
        {
            java.lang.StringBuffer stringbuilder = new java.lang.StringBuffer();
            stringbuilder.append("Instances=(");
            for (int i = 0; i < _items.size(); i++)
            {
                stringbuilder.append(_items.get(i));
            }
            stringbuilder.append(')');
            return stringbuilder.ToString();
        }

        /// <summary>
        /// Compares the sets position by position, so two sets holding the same instances in
        /// different orders are not equal.
        /// </summary>
        public virtual bool isEqual(System.Object anotherObject)
        {
            if (anotherObject == null || !(anotherObject is InstanceSet))
            {
                return false;
            }
            InstanceSet instanceset = (InstanceSet)anotherObject;
            if (_items.size() != instanceset._items.size())
            {
                return false;
            }
            for (int i = 0; i < _items.size(); i++)
            {
                Instance instance = (Instance)_items.get(i);
                Instance instance1 = (Instance)instanceset._items.get(i);
                if (!instance.isEqual(instance1))
                {
                    return false;
                }
            }
            return true;
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
	    public virtual object MemberwiseClone()
        {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        [com.ms.vjsharp.cor.JavaFlags(4)]
        public InstanceSet() : base()
        {
            _items = new java.util.ArrayList();
        }

        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void marshall(java.io.Writer iWriter)
        {
            java.util.Hashtable hashtable = _classDef.getReplica().getClasses()._refInstances;
            string tagName = _classDef.getXmlEncodedName();
            string openTag = "<" + tagName + ">";
            string openTagWithId = "<" + tagName + " id=\"i";
            string openTagWithRef = "<" + tagName + " ref=\"";
            string closeTag = "</" + tagName + ">";
            ClassDef classdef = _classDef._master;
            java.util.Iterator iterator = _items.iterator();
            while (iterator.hasNext())
            {
                Instance instance = (Instance)iterator.next();
                System.String id = (string)hashtable.get(instance);
                if (id == null && classdef == null)
                {
                    iWriter.write(openTag);
                    instance.marshall(iWriter);
                    iWriter.write(closeTag);
                }
                else if (id != null)
                {
                    iWriter.write(openTagWithId);
                    iWriter.write(id);
                    if (classdef == null) iWriter.write("\">");
                    else
                    {
                        iWriter.write("\" ref=\"");
                        // Only the first group member of the master class is referenced; the loop
                        // stops at it.
                        for (int i = 0; i < instance._relatedInstances.Length; i++)
                        {
                            if (instance._relatedInstances[i].getClassDef() == classdef)
                            {
                                iWriter.write('i');
                                iWriter.write((string)hashtable.get(instance._relatedInstances[i]));
                                break;
                            }
                        }
                        iWriter.write("\">");
                    }
                    instance.marshall(iWriter);
                    iWriter.write(closeTag);
                }
                else
                {
                    iWriter.write(openTagWithRef);
                    for (int i = 0; i < instance._relatedInstances.Length; i++)
                    {
                        if (instance._relatedInstances[i].getClassDef() == classdef)
                        {
                            iWriter.write('i');
                            iWriter.write((string)hashtable.get(instance._relatedInstances[i]));
                            break;
                        }
                    }
                    iWriter.write("\">");
                    instance.marshall(iWriter);
                    iWriter.write(closeTag);
                }
            }
        }

        /// <summary>
        /// Adds one null slot to every instance; the work happens in the for loop's update clause,
        /// and the loop body is empty.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void incrementSize()
        {
            for (java.util.Iterator iterator = _items.iterator(); iterator.hasNext(); ((Instance)iterator.next()).incrementSize())
            {
            }
        }

        /// <summary>
        /// Drops slot iIndex from every instance in the same way, through the loop's update clause.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void removeAt(int iIndex)
        {
            for (java.util.Iterator iterator = _items.iterator(); iterator.hasNext(); ((Instance)iterator.next()).removeAt(iIndex))
            {
            }
        }
    }
}
