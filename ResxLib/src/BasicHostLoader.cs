using System;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.ComponentModel;
using m7plib;

namespace ResxLib
{
	///<summary>
	///	Implements a basic loader that posseses the abilities to:
	///		- Create a root component of specified type
	///		- read and write resx stream
	/// </summary>
	public class BasicHostLoader : BasicDesignerLoader
	{				
		bool dirty;
		static readonly Attribute[] propertyAttributes = new Attribute[] { DesignOnlyAttribute.No };
		Stream dataStream;
		IDesignerLoaderHost host;
		Type rootComponentType;		
		List<Control> createdControls = new List<Control>();

		public bool IsDirty { get { return dirty; } }

		event EventHandler<ExceptionEventArg> onExceptionInternal;
		public event EventHandler<ExceptionEventArg> onException
		{
			add { onExceptionInternal += value; }
			remove { onExceptionInternal -= value; }
		}
		
		///<summary>
		///	Creates a new BasicLoader to create new root objects
		///</summary>	
		public BasicHostLoader(Type rootComponentType)
		{
			this.rootComponentType = rootComponentType;
			this.Modified = true;
		}
		///<summary>
		///	Creates a new BasicLoader to read an existing stream
		///</summary>
		public BasicHostLoader(Stream dataStream)
		{			
			if (dataStream == null)
			{
				throw new ArgumentNullException("dataStream");
			}
			this.dataStream = dataStream;
		}

		/// <include file='doc\BasicDesignerLoader.uex' path='docs/doc[@for="BasicDesignerLoader.PerformLoad"]/*' />
		protected override void PerformLoad(IDesignerSerializationManager designerSerializationManager)
		{   
			createdControls.Clear();

			// Retrieve a loader host
			host = LoaderHost;

			if (host == null)
			{
				throw new ArgumentNullException("BasicHostLoader.BeginLoad: Invalid designerLoaderHost.");
			}
			
			// we don't use custom errors at this moment
			ArrayList errorCollection = new ArrayList();

			// loading will always be successful!
			bool success = true;

			string rootComponentName = null;
			// we either load the form or just create an empty one
			if (dataStream == null)
			{				
				if (rootComponentType == typeof(Form))
				{
					CreateObjectInstance(typeof(Form), "Form1");					
					rootComponentName = "Form1";
				}
				else if (rootComponentType == typeof(UserControl))
				{
					CreateObjectInstance(typeof(UserControl), "UserControl1");
					rootComponentName = "UserControl1";
				}
				else if (rootComponentType == typeof(System.ComponentModel.Component))
				{
					CreateObjectInstance(typeof(System.ComponentModel.Component), "Component1");
					rootComponentName = "Component1";
				}
				else
				{
					throw new Exception("Undefined Host Type: " + rootComponentType.ToString());
				}
			}
			else // read the form from stream
			{
				// parameter will be overwritten by method below
				ReadStream(out rootComponentName);
			}

			// tell the designer loader host to track the changes
			IComponentChangeService iccs = host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			
			if (iccs != null)
			{
				iccs.ComponentChanged +=new ComponentChangedEventHandler(this.OnComponentChanged);
				iccs.ComponentAdded +=new ComponentEventHandler(this.OnComponentAddedRemoved);
				iccs.ComponentRemoved +=new ComponentEventHandler(this.OnComponentAddedRemoved);
			}

			host.EndLoad(rootComponentName, success, errorCollection);			
		}


		// Disposes the base loader
		public override void Dispose()
		{
			IComponentChangeService iccs = host == null ? null : host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (iccs != null)
			{
				iccs.ComponentChanged -= new ComponentChangedEventHandler(this.OnComponentChanged);
				iccs.ComponentAdded -= new ComponentEventHandler(this.OnComponentAddedRemoved);
				iccs.ComponentRemoved -= new ComponentEventHandler(this.OnComponentAddedRemoved);
			}
			base.Dispose();
		}


		private void OnComponentChanged(object sender, ComponentChangedEventArgs ce)
		{
			dirty = true;
		}
		private void OnComponentAddedRemoved(object sender, ComponentEventArgs ce)
		{
			dirty = true;	
		}

		/// <summary>
		///	Writes changes to a resource file
		///	We can't write the complete tree, because while the resx stream is read for editing,
		///	we may not have all necessary assemblies loaded to restore the components found in the resx,
		///	therefore we write only controls if they are not referenced by any component.
		///	This enables transparent editing of controls (which are not referenced by any component) contained in a ResX file
		///	and non-falling designer in other cases
		/// </summary>
		public void WriteStream(Stream outStream)
		{
			if (outStream == null)
			{
				throw new ArgumentNullException("BasicHostLoader.WriteStream: Invalid outStream.");
			}
			
			IDesignerHost idh = (IDesignerHost)host.GetService(typeof(IDesignerHost));
						
			// get a list of all non-control components
			List<System.ComponentModel.IComponent> components = new List<System.ComponentModel.IComponent>();
			foreach (System.ComponentModel.IComponent component in idh.Container.Components)
			{
				if (!(component is Control))
				{
					components.Add(component);
				}
			}			

			{
                ResxControlsWriter cw = new ResxControlsWriter();
                // we save only controls what are not owned/referenced by any component
                cw.WriteToResx(createdControls, components, null, outStream);
				dirty = false;
			}
		}

		// notfies an UI app about created object
		event EventHandler<ObjectInstanceCreatedEventArg> onObjectCreatedInternal;
		public event EventHandler<ObjectInstanceCreatedEventArg> onObjectCreated
		{
			add { onObjectCreatedInternal += value; }
			remove { onObjectCreatedInternal -= value; }
		}

		private object CreateObjectInstance(Type type, string name)
		{
			object objectInstance = null;
			try
			{
				// if this is a IComponent object type then create it by
				// host.CreateComponent
				if (typeof(IComponent).IsAssignableFrom(type))
				{
					if (name == null)
					{
						objectInstance = host.CreateComponent(type);
					}
					else
					{
						objectInstance = host.CreateComponent(type, name);
					}
				}
				else // do a plain vanilla .net creation
				{
					objectInstance = Activator.CreateInstance(type);
				}

				// if we have a control then please add it to the list
				if (objectInstance != null && objectInstance is Control)
				{
					createdControls.Add((Control)objectInstance);
				}
			}
			catch (System.Exception e) // we can go on with all other objects, this only may fail
			{
				if (onExceptionInternal != null)
				{
					onExceptionInternal(this, new ExceptionEventArg(e));
				}				
			}

			return objectInstance;
		}
		
		// our events for type creation
		private void OnNeedObjectInstance(object sender, ObjectInstanceEventArg args)
		{
			args.objectInstance = CreateObjectInstance(args.type, args.name);
			
			if (args.objectInstance is System.Windows.Forms.Control)
			{
				(args.objectInstance as System.Windows.Forms.Control).SuspendLayout();
			}
		}
                		
		event EventHandler<m7plib.MlTypeMap> onTypeMappingInternal;
		public event EventHandler<m7plib.MlTypeMap> onTypeMapping
		{
			add { onTypeMappingInternal += value; }
			remove { onTypeMappingInternal -= value; }
		}
		
		private void ResumeControlsLayout()
		{
		}
		
		///< summary>
		///	Reads the designer object tree, suspends layouts, connects necessary events
		///</summary>     
		private void ReadStream(out string baseClassName)
		{
			ResxControlsParser rp = new ResxControlsParser();                        
			
			ResXResourceReader rr = new ResXResourceReader(dataStream);
			try
			{
				rp.ParseReader(rr);
			}
			finally
			{
				rr.Close();
			}

			ResxControlsFactory cf = new ResxControlsFactory();
			cf.onNeedObjectInstance += new EventHandler<ObjectInstanceEventArg>(OnNeedObjectInstance);
            cf.onTypeMapping += this.onTypeMappingInternal;
            cf.onObjectCreationReady += this.onObjectCreatedInternal;
            cf.CreateControls(rp);

			baseClassName = null;

			// datastore returns us the controls created - we suspend layout to emulate 
			// the layout created state
			// This greatly imroves the visual rendering of a form
			// returns the name of the root component
			ResumeControlsLayout();

			// initialize rootcomponent to the same fields as a basic form
			if (cf.RootControl != null)
			{				
				baseClassName = cf.RootControl.GetType().Name;
				if (cf.RootControl is Control)
				{					
					((Control)cf.RootControl).PerformLayout();
				}
			}

			dirty = false;

		}

		protected override void PerformFlush(IDesignerSerializationManager serializationManager)
		{

		}		


	}

    public class ObjectInstanceCreatedEventArg : EventArgs
    {
        public object objectInstance; // instance that has been created
        public ObjectInstanceCreatedEventArg(object objectInstance)
        { 
            this.objectInstance = objectInstance;
        }
    }

    public class ObjectInstanceEventArg : EventArgs
    {
        public object objectInstance; // instance that should be created
        public readonly Type type;
        public readonly string name;

        public ObjectInstanceEventArg(Type type, string name)
        {
            this.type = type;
            this.name = name;
        }
    };
    public class ExceptionEventArg : EventArgs
    {
        public readonly Exception e;
        public ExceptionEventArg(Exception e)
        {
            this.e = e;
        }
    }
}
