/*
 * Keeps the attribute field definitions of one ShapeSet in two collections: a Hashtable keyed by
 * field name for lookup and an ArrayList that keeps the order fields were added, for enumeration
 * and index access. The public Add and Remove methods update both collections together, hook or
 * unhook the field's NameChanged and TypeChanged events to the owner's handlers, and then call the
 * owner's AddField or RemoveField so every existing shape gains or drops that value. AddOnly and
 * RemoveOnly touch only the two collections and leave events and shapes alone.
 */
using System;
using System.Collections;

namespace FentaRio
{
	public class FieldSet: IEnumerable
	{
		// The field capabilities of a shapefile are defined in the class
		private Hashtable Values;
		/// <summary>
		/// Holds the same Field objects as Values in insertion order; enumeration walks this list,
		/// so the order of DBF header fields and record columns follows it.
		/// </summary>
		private ArrayList AL;
		private ShapeSet vOwner;
		
		// Create Fields belonging to a ShapeSet
		public FieldSet(ShapeSet MyOwner)
		{
			vOwner = MyOwner;
			Values = new Hashtable();
			AL = new ArrayList();
		}
		
		~FieldSet()
		{
			vOwner = null;
			Values.Clear();
			Values = null;
			AL.Clear();
			AL = null;
		}
		
		public ShapeSet Owner
		{
			get
			{
				return vOwner;
			}
		}
				
		public IEnumerator GetEnumerator()
		{
			return AL.GetEnumerator();
		}
		
		/// <summary>
		/// An unknown name gives null rather than an exception.
		/// </summary>
		public Field this[string FieldName]
		{
			get 
			{ 
				if (Values.ContainsKey(FieldName))
					return (Field) Values[FieldName]; 
				else
					return null;					
			}
		}

		public Field this[int FieldIndex]
		{
			get 
			{ 
				if (FieldIndex >= 0 && FieldIndex < AL.Count)
					return (Field) AL[FieldIndex]; 
				else
					return null;					
			}
		}
		
		public void Clear()
		{
			Values.Clear();
			AL.Clear();
		}
   
		/// <summary>
		/// Values and AL always hold the same fields, so this equals AL.Count.
		/// </summary>
		public int Count 
		{
			get {
				return Values.Count;
			}
		}
		
		internal bool ContainsKey(string FieldName)
		{
			return Values.ContainsKey(FieldName);
		}
		
		public bool Contains(string FieldName)
		{
			return ContainsKey(FieldName);
		}

		internal void AddOnly(Field TheField) 
		{
			Values.Add(TheField.Name, TheField);
			AL.Add(TheField);
		}
		
		/// <summary>
		/// Paired with AddOnly to re-key a renamed field; because AddOnly appends, the renamed
		/// field ends up last in AL.
		/// </summary>
		internal Field RemoveOnly(string FieldName)
		{
			Field TheField;
			
			TheField = (Field) Values[FieldName];
			Values.Remove(FieldName);
			AL.Remove(TheField);
			
			return TheField;
		}
		
		public Field Add(string FieldName, FieldTypes Type, int Length, object DefaultValue) 
		{
			Field TheField = new Field(FieldName, Type, Length, DefaultValue);
			
			// Duplicates are detected by name only; a clash throws FieldException and nothing is
			// added.
			if (!Values.ContainsKey(TheField.Name))
			{
				if (TheField.Fields != this && TheField.Fields != null) throw new Exception("Field cannot be part of multiple field sets.");

				Values.Add(TheField.Name, TheField);
				AL.Add(TheField);
				TheField.Fields = this;
				// The owner's handlers are subscribed before AddField runs, so later renames and
				// type changes reach every shape.
				TheField.NameChanged += new NameChangedEventHandler(vOwner.Field_NameChanged);
				TheField.TypeChanged += new TypeChangedEventHandler(vOwner.Field_TypeChanged);
				vOwner.AddField(TheField);
				return TheField;
			}
			else
				throw new FieldException("Field already exists.");
		}
   		
		public void Add(Field TheField) 
		{
			// Rejects both a name already in use and the same Field object already stored under
			// another key.
			if (!Values.ContainsKey(TheField.Name) && !Values.ContainsValue(TheField))
			{
				if (TheField.Fields != this && TheField.Fields != null) throw new Exception("Field cannot be part of multiple field sets.");

				Values.Add(TheField.Name, TheField);
				AL.Add(TheField);
				TheField.Fields = this;
				TheField.NameChanged += new NameChangedEventHandler(vOwner.Field_NameChanged);
				TheField.TypeChanged += new TypeChangedEventHandler(vOwner.Field_TypeChanged);
				vOwner.AddField(TheField);
			}
			else
				throw new FieldException("Field already exists.");
		}

		public void Remove(string FieldName)
		{
			Field TheField;
			
			// The Hashtable indexer yields null for a missing key, so an unknown name falls
			// through to the FieldException branch.
			TheField = (Field) Values[FieldName];
			if (TheField != null)
			{
				Values.Remove(FieldName);
				AL.Remove(TheField);
				TheField.Fields = null;
				// A new delegate unsubscribes the earlier one because delegates compare equal by
				// target object and method.
				TheField.NameChanged -= new NameChangedEventHandler(vOwner.Field_NameChanged);
				TheField.TypeChanged -= new TypeChangedEventHandler(vOwner.Field_TypeChanged);
				vOwner.RemoveField(TheField);
			}
			else
				throw new FieldException("Field does not exist.");
		}
		
		public void Remove(Field TheField)
		{
			if (Values.ContainsValue(TheField))
			{
				Values.Remove(TheField.Name);
				AL.Remove(TheField);
				TheField.Fields = null;
				TheField.NameChanged -= new NameChangedEventHandler(vOwner.Field_NameChanged);
				TheField.TypeChanged -= new TypeChangedEventHandler(vOwner.Field_TypeChanged);
				vOwner.RemoveField(TheField);
			}
			else
				throw new FieldException("Field does not exist.");
		}
	}
}
