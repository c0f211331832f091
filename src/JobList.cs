/*
 * Keeps eight rounds of selectable jobs, each in its own list. addRound fills a round once and
 * attaches each job's image. getNextJobs narrows a round to the children of the job chosen in the
 * round before. GetRound maps round numbers to lists and is the single path every other method
 * uses to reach them.
 */
namespace GrandClassMelee
{
    using Microsoft.Xna.Framework;
    using System.Collections.Generic;
    using System;

    public class JobList
    {
        private string name;
        private List<Job> JobTree1;
        private List<Job> JobTree2;
        private List<Job> JobTree3;
        private List<Job> JobTree4;
        private List<Job> JobTree5;
        private List<Job> JobTree6;
        private List<Job> JobTree7;
        private List<Job> JobTree8;
        private ImageManager imageManager;

        /// <summary>
        /// Rounds 0 to 7 map to the eight lists. Any other value, including negatives or 8, falls
        /// back to the first list rather than throwing.
        /// </summary>
        public List<Job> GetRound(int round)
        {
            switch (round)
            {
                case 0:
                    return JobTree1;
                case 1:
                    return JobTree2;
                case 2:
                    return JobTree3;
                case 3:
                    return JobTree4;
                case 4:
                    return JobTree5;
                case 5:
                    return JobTree6;
                case 6:
                    return JobTree7;
                case 7:
                    return JobTree8;
            }

            return JobTree1;
        }

        /// <summary>
        /// Linear search by display Name within one round. The first match wins, and it returns
        /// null when nothing matches.
        /// </summary>
        private Job getJob(string jobName, int round)
        {
            List<Job> temp = this.GetRound(round);
            foreach (Job j in temp)
            {
                if (j.Name == jobName)
                    return j;
            }
            return null;

        }

        /// <summary>
        /// All eight lists start empty here, so GetRound never hands back null.
        /// </summary>
        public JobList(string name, ImageManager imageManager)
        {
            this.name = name;
            this.JobTree1 = new List<Job>();
            this.JobTree2 = new List<Job>();
            this.JobTree3 = new List<Job>();
            this.JobTree4 = new List<Job>();
            this.JobTree5 = new List<Job>();
            this.JobTree6 = new List<Job>();
            this.JobTree7 = new List<Job>();
            this.JobTree8 = new List<Job>();
            this.imageManager = imageManager;
        }

        public void addRound(int round, params Job[] jobs)
        {
            // A round is filled only while it is empty, so a second call for the same round is
            // silently ignored. An out-of-range round fills the first list if that list is empty.
            if (GetRound(round).Count == 0)
            {
                foreach (Job job in jobs)
                {
                    job.Image = this.imageManager.GetJobImage(job.JobID);
                    GetRound(round).Add(job);
                }
            }

        }

        public List<Job> getNextJobs(Jobs jobName, int round)
        {
            if (round == 0) //no "previous" round for class 0
                return GetRound(0);

            else
            {
                // If several previous-round jobs share this JobID, the last one's NextJobs wins.
                // If none match, tempNextJobs stays empty.
                List<Job> prevRound = GetRound(round - 1);
                List<Job> temp = new List<Job>();
                Jobs[] tempNextJobs = new Jobs[0];
                foreach (Job j in prevRound)
                {
                    if (j.JobID == jobName) // pick only the correct "child" job
                        tempNextJobs = j.NextJobs;
                }

                List<Job> currRound = GetRound(round);

                // Keeps the current round's order. With NextJobs {A, C} and round [A, B, C], the
                // result is [A, C]. An ID listed twice in NextJobs adds that job twice.
                foreach (Job j in currRound)
                {
                    foreach (Jobs t in tempNextJobs)
                        if (t == j.JobID) //sort by jobs that are viable "children" to the job selected
                            temp.Add(j);
                }
                // The fallback returns the stored round list itself, not a copy.
                if (temp.Count <= 0) //If no job is selected, just return all "next jobs" possible from the list
                    temp = GetRound(round);

                return temp;
            }

        }


    }



}
