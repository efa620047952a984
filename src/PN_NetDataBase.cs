/*
 * Fills a subclass's fields from a JSON object by reflection, matching each field name to the JSON
 * key with the same spelling. Scalars are read with the matching getter. Arrays are allocated to
 * the JSON array's length and filled element by element. Any other field type is created with its
 * parameterless constructor and filled by a recursive Initialize call, so nested types must derive
 * from this class.
 */
using System;
using System.Reflection;

[Serializable]
public class PN_NetDataBase
{
	public PN_NetDataBase()
	{
	}

	public void Initialize(JSONObject o)
	{
		if(o == null)
		{
			return;
		}

		object self = this;

		Type type = GetType();
		// DeclaredOnly limits the walk to members declared on the runtime type itself, so fields
		// inherited from an intermediate class are not filled.
		MemberInfo[] members = type.GetMembers(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

		foreach(MemberInfo member in members)
		{
			// メンバが変数の場合
			if(member.MemberType == MemberTypes.Field)
			{
				// A key that reads as null leaves the field at its current value.
				if(o.IsNull(member.Name))
				{
					continue;
				}
				
				Type member_type = type.GetField(member.Name).FieldType;
				if(member_type == typeof(int))
				{
					type.GetField(member.Name).SetValue(self, o.GetInt(member.Name));
				}
                else if (member_type == typeof(float))
                {
                    type.GetField(member.Name).SetValue(self, o.GetFloat(member.Name));
                }
				else if(member_type == typeof(string))
				{
					type.GetField(member.Name).SetValue(self, o.GetString(member.Name));
				}
				else if (member_type == typeof(bool))
				{
					type.GetField(member.Name).SetValue(self, o.GetBoolean(member.Name));
				}
				// 配列の場合はこちら
				else if(member_type.IsArray)
				{
					JSONArray array = o.GetJSONArray(member.Name);
					if(array == null)
					{
						// A missing array leaves the field unchanged.
						continue;
					}

					ConstructorInfo[] constructors = member_type.GetConstructors();
					// Invoking the array type's constructor with the JSON length allocates an
					// array of that size, so an empty JSON array gives a zero-length array.
					object array_obj = constructors[0].Invoke(new object[]{array.Length()});
					
					Type array_member_type = member_type.GetElementType();

					Array self_array = (Array)array_obj;
					if(array_member_type == typeof(int))
					{
						for(int i = 0; i < self_array.Length; i++)
						{
							int iData = 0;

							// Elements may arrive as strings or numbers, so ["3", 4] becomes {3,
							// 4}.
							if(array[i] is string
							)
							{
								iData = int.Parse((string)array[i]);
							}
							else 
							{
								iData = (int)array[i];
							}
							self_array.SetValue(iData , i);
						}
					}
					else if(array_member_type == typeof(float))
					{
						for(int i = 0; i < self_array.Length; i++)
						{
							float iData = 0.0f;
							
							if(array[i] is string
							   )
							{
								iData = float.Parse((string)array[i]);
							}
							else 
							{
								iData = (float)array[i];
							}
							self_array.SetValue(iData , i);
						}
					}
					else if(array_member_type == typeof(string))
					{
						for(int i = 0; i < self_array.Length; i++)
						{
							self_array.SetValue((string)array[i], i);
						}
					}
					else if(array_member_type == typeof(bool))
					{
						for(int i = 0; i < self_array.Length; i++)
						{
							bool iData = false;
							
							if(array[i] is string
							   )
							{
								iData = bool.Parse((string)array[i]);
							}
							else 
							{
								iData = (bool)array[i];
							}
							self_array.SetValue(iData , i);
						}
					}
					else
					{
						for(int i = 0; i < self_array.Length; i++)
						{
							// Elements of any other type must be JSON objects, and each one
							// becomes a new instance filled recursively.
							JSONObject element = (JSONObject)array[i];
							
							object obj = Activator.CreateInstance(array_member_type);
							((PN_NetDataBase)obj).Initialize(element);

							self_array.SetValue(obj, i);
						}
					}

					type.GetField(member.Name).SetValue(self, array_obj);

				}				
				else
				{
					// If GetJSONObject yields null, the recursive Initialize returns at once and
					// the field holds a default-constructed object.
					object obj = Activator.CreateInstance(member_type);
					JSONObject jObject = o.GetJSONObject(member.Name);
					((PN_NetDataBase)obj).Initialize(jObject);

					type.GetField(member.Name).SetValue(self, obj);
				}
			}
		}
	}
}
