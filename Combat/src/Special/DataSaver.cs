/*
 * Builds a small fixed dialogue tree in memory and looks nodes up by id. The constructor adds
 * seven nodes, each a line of speech plus its reply options. An option's id names the node it
 * leads to, and -1 matches no node, so GetData returns null for it. Node 0 leads to 1 and 2, node
 * 2 lists 21 to 24, and those four lead back to 2. Every node also offers at least one option with
 * id -1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Special
{
    public class DataSaver
    {
        /// <summary>
        /// Nodes in insertion order; GetData scans them linearly.
        /// </summary>
        public List<Data> datas = new List<Data>();

        public DataSaver()
        {
            datas.Add(Data1());
            datas.Add(Data2());
            datas.Add(Data3());
            datas.Add(Data4());
            datas.Add(Data5());
            datas.Add(Data6());
            datas.Add(Data7());
        }

        /// <summary>
        /// Returns the first node whose id matches, or null when none does, as for -1.
        /// </summary>
        public Data GetData(int id)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                Data data = datas[i];
                if (id == data.id)
                    return data;
            }

            return null;
        }

        /// <summary>
        /// Method numbers differ from node ids: Data1 builds node 0, Data2 node 1, Data3 node 2,
        /// and Data4 through Data7 build nodes 21 to 24.
        /// </summary>
        public Data Data1()
        {
            List<Next> nexts = new List<Next>();
            Next a = new Next()
            {
                id = 1,
                text = "这是哪里？"
            };
            Next b = new Next()
            {
                id = 2,
                text = "我想问问路。"
            };
            // Id -1 has no node, so GetData finds nothing for this option.
            Next c = new Next()
            {
                id = -1,
                text = "谢谢，我就是路过而已。"
            };
            nexts.Add(a);
            nexts.Add(b);
            nexts.Add(c);
            return new Data()
            {
                id = 0,
                dialog = "你好，旅行者，有什么我可以效劳的吗？",
                next = nexts
            };
        }
        
        /// <summary>
        /// Node 1 has only -1 options, so it leads to no other node.
        /// </summary>
        public Data Data2()
        {
            List<Next> nexts = new List<Next>();
            Next b = new Next()
            {
                id = -1,
                text = "我知道了。"
            };
            Next c = new Next()
            {
                id = -1,
                text = "谢谢分享，再见。"
            };
            nexts.Add(b);
            nexts.Add(c);
            return new Data()
            {
                id = 1,
                dialog = "我们所在的地方叫做洛基城，处于艾尔卡罗的中心位置，是一个贸易发达的中立城市。",
                next = nexts
            };
        }
        
        public Data Data3()
        {
            // Node 2 branches to nodes 21–24; a new destination needs a node with a matching id
            // added in the constructor.
            List<Next> nexts = new List<Next>();
            Next a = new Next()
            {
                id = 21,
                text = "亚德里克"
            };
            Next b = new Next()
            {
                id = 22,
                text = "梦禾莱哈"
            };
            Next c = new Next()
            {
                id = 23,
                text = "海神湾"
            };
            Next d = new Next()
            {
                id = 24,
                text = "圣拉尔莫"
            };
            Next e = new Next()
            {
                id = -1,
                text = "我只想自己随便走走。"
            };
            nexts.Add(a);
            nexts.Add(b);
            nexts.Add(c);
            nexts.Add(d);
            nexts.Add(e);
            return new Data()
            {
                id = 2,
                dialog = "洛基城的交通发达，可以通往艾尔卡罗的各大城市。你想往哪里走呢？",
                next = nexts
            };
        }
        
        /// <summary>
        /// Node 21; its first option returns to node 2 so that another destination can be picked.
        /// </summary>
        public Data Data4()
        {
            List<Next> nexts = new List<Next>();
            Next b = new Next()
            {
                id = 2,
                text = "我想去其他地方。"
            };
            Next c = new Next()
            {
                id = -1,
                text = "谢谢分享，再见。"
            };
            nexts.Add(b);
            nexts.Add(c);
            return new Data()
            {
                id = 21,
                dialog = "从洛基城往西北方向走，你很快会进入奥兰帝国境内。\n亚德里克是奥兰帝国的王都，在帝国的中心，要到达那里，你可能还需要路径卡斯特农场和卡斯特城。\n奥兰帝国曾经是艾尔卡罗最强盛的帝国，只是连年的战乱和分裂，导致他们已经大不如前了。即便如此，他们如今还是非常有实力的。",
                next = nexts
            };
        }
        
        /// <summary>
        /// Node 22, with the same two options: back to node 2, or -1.
        /// </summary>
        public Data Data5()
        {
            List<Next> nexts = new List<Next>();
            Next b = new Next()
            {
                id = 2,
                text = "我想去其他地方。"
            };
            Next c = new Next()
            {
                id = -1,
                text = "谢谢分享，再见。"
            };
            nexts.Add(b);
            nexts.Add(c);
            return new Data()
            {
                id = 22,
                dialog = "梦禾莱哈的意思是生命之树，在洛基城西北面，与奥兰帝国和驻戎部落接壤。\n艾尔卡罗的高阶精灵主要住在梦禾莱哈。梦禾莱哈受毗邻月光泉，在那里出生的精灵都会在月光泉中接受祝福，只有接受过祝福的精灵才是高阶精灵。\n从这里去梦禾莱哈，是需要通过一个吊桥的，桥口常年有哨兵驻扎，防止闲杂人扰乱高阶精灵的生活秩序。",
                next = nexts
            };
        }
        
        /// <summary>
        /// Node 23, with the same two options.
        /// </summary>
        public Data Data6()
        {
            List<Next> nexts = new List<Next>();
            Next b = new Next()
            {
                id = 2,
                text = "我想去其他地方。"
            };
            Next c = new Next()
            {
                id = -1,
                text = "谢谢分享，再见。"
            };
            nexts.Add(b);
            nexts.Add(c);
            return new Data()
            {
                id = 23,
                dialog = "从这里往南走，就是鼎鼎有名的海神湾了。\n那里的领主不仅庇护着沿海的居民，也与海洋之中的许多种族保持着良好的关系。\n海神湾的商人与莫巴哈来往密切，你要是想从商队身上赚些钱花，不妨过去碰碰运气。",
                next = nexts
            };
        }
        
        /// <summary>
        /// Node 24, with the same two options.
        /// </summary>
        public Data Data7()
        {
            List<Next> nexts = new List<Next>();
            Next b = new Next()
            {
                id = 2,
                text = "我想去其他地方。"
            };
            Next c = new Next()
            {
                id = -1,
                text = "谢谢分享，再见。"
            };
            nexts.Add(b);
            nexts.Add(c);
            return new Data()
            {
                id = 24,
                dialog = "圣拉尔莫在奥兰帝国以南，是阐提的重要城市。因为相隔一座大山，从洛基城没办法直接到达圣拉尔莫。如果你想去那里看看，我会建议你从海神湾出发。\n阐提的首领，莫琪尔，本是奥兰帝国前国王的私生子，也不知道是不是为了争权夺位，竟然毒死了自己的父亲。\n奥兰帝国现任国王奥斯本打败了莫琪尔，但却没能彻底消灭他。莫琪尔占据了圣拉尔莫，割据一方。到现在为止，两方的交战仍然没有停止。",
                next = nexts
            };
        }
    }

    /// <summary>
    /// One dialogue node: options point to its id, dialog holds the spoken text, and next holds the
    /// reply options in the order they were added.
    /// </summary>
    public class Data
    {
        public int id;
        public string dialog;
        public List<Next> next;
    }

    public class Next
    {
        /// <summary>
        /// Id of the node this option leads to; -1 matches no node.
        /// </summary>
        public int id;
        public string text;
    }
}
