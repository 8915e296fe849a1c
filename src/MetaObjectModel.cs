/*
 * Groups the design components of one meta-class: id space, class, inheritor, relations,
 * properties, methods, table and fields. SaveModel and DeleteModel walk them in that order and
 * skip any null part. They combine each result with &= rather than &&, so one failure makes the
 * whole result false without stopping the remaining parts. ClassModel is used without a null check
 * in both methods, so it must be set first. ValidModel reports whether it is set and passes its
 * own check.
 */
using System.Collections.Generic;
using BRIRARIA.InitComponents.MetaComponents;
using BRIRARIA.ToolUtilities;
using BRIRARIA;

namespace BRIRARIA.InitComponents
{
    public class MetaObjectModel
    {
        private MetaClassModelComponent classModel;

        public MetaClassModelComponent ClassModel
        {
            get { return classModel; }
            set { classModel = value; }
        }
        private MetaIDSpaceModelComponent idSpaceModel;

        public MetaIDSpaceModelComponent IdSpaceModel
        {
            get { return idSpaceModel; }
            set { idSpaceModel = value; }
        }
        private MetaInheritorModelComponent inheritorModel;

        public MetaInheritorModelComponent InheritorModel
        {
            get { return inheritorModel; }
            set { inheritorModel = value; }
        }

        private IList<MetaRelationModelComponent> relationModel;

        public IList<MetaRelationModelComponent> RelationModel
        {
            get { return relationModel; }
            set { relationModel = value; }
        }

        private MetaPropertiesModelComponent propertyModel;

        public MetaPropertiesModelComponent PropertyModel
        {
            get { return propertyModel; }
            set { propertyModel = value; }
        }

        private IList<MetaMethodModelComponent> methodModel;

        public IList<MetaMethodModelComponent> MethodModel
        {
            get { return methodModel; }
            set { methodModel = value; }
        }

        private MetaTableModelComponent tableModel;

        public MetaTableModelComponent TableModel
        {
            get { return tableModel; }
            set { tableModel = value; }
        }

        private MetaFieldsModelComponent fieldModel;

        public MetaFieldsModelComponent FieldModel
        {
            get { return fieldModel; }
            set { fieldModel = value; }
        }

        public bool ValidModel()
        {
            return classModel != null && classModel.CheckModelValid();
        }

        /// <summary>
        /// 保存设计模型
        /// </summary>
        /// <returns></returns>
        public bool SaveModel()
        { 
            // E.g. if the class save returns false and every other save returns true, the result
            // is false, yet the inheritor, relations and all later parts are still saved.
            bool result=true;
            long id;
            if (idSpaceModel != null)
            {
                // The id passed back through out is not read here; each part is saved regardless
                // of it.
                result &= idSpaceModel.SaveObject(out id);
            }
            result &= classModel.SaveObject(out id);
            if(inheritorModel!=null)
            {
               result &= inheritorModel.SaveObject(out id);
            }
            if (relationModel != null)
            {
                foreach (MetaRelationModelComponent m in relationModel)
                {
                    result &= m.SaveObject(out id);
                }
            }
            if (propertyModel != null)
            {
                foreach (MetaPropertyModelComponent m in propertyModel.Properties)
                {
                    // Each property is given its id from GetAssignedID right before its own save.
                    m.ID = m.GetAssignedID();
                    result &= m.SaveObject(out id);
                }
            }
            if (methodModel != null)
            {
                foreach (MetaMethodModelComponent m in methodModel)
                {
                    result &= m.SaveObject(out id);
                }
            }
            if (tableModel != null)
            {
                result &= tableModel.SaveObject(out id);
            }
            if (fieldModel != null)
            {
                foreach (MetaFieldModelComponent m in fieldModel.Fields)
                {
                    // Fields get their ids from GetAssignedID the same way as properties, right
                    // before each save.
                    m.ID = m.GetAssignedID();
                    result &= m.SaveObject(out id);
                }
            }
            return result;
        }
        public bool DeleteModel()
        {
            bool result = true;
            if (idSpaceModel != null)
            {
                // Each part is looked up by its ID in Modal.DefaultModal and deleted, in the same
                // order SaveModel uses.
                result &= Modal.DefaultModal.GetObject(idSpaceModel.ID).Delete();
            }
            result &= Modal.DefaultModal.GetObject(classModel.ID).Delete();
            if (inheritorModel != null)
            {
                result &= Modal.DefaultModal.GetObject(inheritorModel.ID).Delete();
            }
            if (relationModel != null)
            {
                foreach (MetaRelationModelComponent m in relationModel)
                {
                    result &= Modal.DefaultModal.GetObject(m.ID).Delete();
                }
            }
            if (propertyModel != null)
            {
                foreach (MetaPropertyModelComponent m in propertyModel.Properties)
                {
                    result &= Modal.DefaultModal.GetObject(m.ID).Delete();
                }
            }
            if (methodModel != null)
            {
                foreach (MetaMethodModelComponent m in methodModel)
                {
                    result &= Modal.DefaultModal.GetObject(m.ID).Delete();
                }
            }
            if (tableModel != null)
            {
                result &= Modal.DefaultModal.GetObject(tableModel.ID).Delete();
            }
            if (fieldModel != null)
            {
                foreach (MetaFieldModelComponent m in fieldModel.Fields)
                {
                    result &= Modal.DefaultModal.GetObject(m.ID).Delete();
                }
            }
            return result;
        }
    }
}
