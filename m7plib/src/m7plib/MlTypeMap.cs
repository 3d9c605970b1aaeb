/*
 * Event arguments pairing an object description with a Type field that the constructor leaves
 * null.
 */
using System;


namespace m7plib
{

    public class MlTypeMap : EventArgs
    {
        public ObjectDescription objDesc;
        public Type typeType;

        public MlTypeMap(ObjectDescription objDesc)
        {
            this.objDesc = objDesc;
        }
    }
}
