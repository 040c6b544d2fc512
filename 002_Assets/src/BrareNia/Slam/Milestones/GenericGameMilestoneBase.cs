/*
 * Milestone base that keeps its own counters in the metrics database it is attached to. Attach
 * stores the database and then calls the subclass's SetupMilestone. Detach only drops the property
 * bindings, while Cleanup also resets progress and forgets the database. Every read and write goes
 * to Metrics.MilestoneData under the milestone's Id plus a name, so Attach must come before any of
 * them.
 */
using System;

// ReSharper disable once CheckNamespace
namespace Assets.BrareNia.Slam.Milestones
{
    public abstract class GenericGameMilestoneBase<T> : MilestoneBase, IGenericGameMilestone<T> where T : BaseMetricsDatabase
    {
        protected T Metrics { get; set; }

        #region Members
        const string GenericIntName = "I_";
        const string GenericFloatName = "F_";
        private string _storageId;
        # endregion

        #region Method and Methods
        public abstract void SetupMilestone();

        public void Attach(T metrics)
        {
            Metrics = metrics;
            SetupMilestone();
        }

        public void Detach()
        {
            ClearBindings();
        }

        public override void Cleanup()
        {
            base.Cleanup();
            Metrics = null;
        }

        protected int SetupIntOrGetMissionGoal(int metric)
        {
            // A stored 0 means unset, and the target becomes metric plus Goal truncated to int. So
            // metric 12 and Goal 5.7 store 17, and later calls return 17 whatever metric they get.
            // A target that works out to 0 is recomputed on each call.
            int unlockMetricDef = GetInt();
            if (unlockMetricDef == 0)
            {
                SetInt(unlockMetricDef = metric + (int)Goal);
            }
            return unlockMetricDef;
        }

        protected float SetupFloatOrGetMissionGoal(float metric)
        {
            float unlockMetricDef = GetFloat(0f);
            // Values within 0.1 of zero count as unset; metric 2.5 and Goal 10 store 12.5.
            if (Math.Abs(unlockMetricDef) < 0.1f)
            {
                SetFloat(unlockMetricDef = metric + Goal);
            }
            return unlockMetricDef;
        }

        protected int GetInt(string name,int  @default =0)
        {
            // Convert.ToInt32 rounds a stored float to the nearest integer, with halves going to
            // the even one.
            return Convert.ToInt32(GetData(name,@default));
        }


        protected int GetInt()
        {
            return GetInt(GenericIntName, 0);
        }

        protected float GetFloat(float  def=0f)
        {
            return GetFloat(GenericFloatName,def );
        }

        protected float GetFloat(string name, float  @default=0f)
        {
            return Convert.ToSingle(GetData(name,@default));
        }

        protected void SetInt(string name, int data)
        {
            SetData(name, data);
        }

        protected void SetFloat(string name, float data)
        {
            SetData(name, data);
        }

        protected void SetInt(int data)
        {
            SetData(GenericIntName, data);
        }

        protected void SetFloat(float data)
        {
            SetData(GenericFloatName, data);
        }

        protected void ClearInt()
        {
            ClearData(GenericIntName);
        }

        protected void ClearFloat()
        {
            ClearData(GenericFloatName);
        }

        protected object GetData<T0>(string name, T0 @default)
        {
            var finalName = GetStorageKey(name);
            object res;
            if (!Metrics.MilestoneData.TryGetValue(finalName, out res))
            {
                res = @default;
            }
            return res;
        }

        protected void SetData<T0>(string name, T0 data)
        {
            var finalName = GetStorageKey(name);
            if (!Metrics.MilestoneData.ContainsKey(finalName))
            {
                Metrics.MilestoneData.Add(finalName, data);
            }
            Metrics.MilestoneData[finalName] = data;
        }

        protected void ClearData(string name)
        {
            var finalName = GetStorageKey(name);
            if (Metrics.MilestoneData.ContainsKey(finalName))
            {
                Metrics.MilestoneData.Remove(finalName);
            }
        }

        private string GetStorageKey(string name)
        {
            // The Id is read once and cached, so keys keep the first Id even if it later changes.
            // With Id KillCount, the generic int lands under KillCountI_.
            return (_storageId ?? (_storageId = Id)) + name;
        }

        public override string ToString()
        {
            // The #### format drops leading zeros and decimals: a Goal of 12.6 shows as 13, and 0
            // as an empty string.
            return string.Format("ID: {0} Goal {1:####}", Id, Goal);
        }
        # endregion
    }
}
