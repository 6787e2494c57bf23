/*
 * Describes to Entity Framework Core the current database model of OperatorDbContext: nine tables
 * with their columns, keys, indexes and foreign keys. EF Core's migration tooling compares the
 * model against this snapshot to work out what a new migration must change. For that reason it has
 * to stay in step with the migrations and not be edited on its own. The first group of Entity
 * calls defines each table's columns. A later group of calls on the same entity names adds the
 * relationships, and EF merges both into one entity. Only INTEGER, TEXT and REAL column types are
 * used, so bools are stored as INTEGER and DateTimes as TEXT.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using OperatorApp.Infrastructure.DataAccess;

#nullable disable

namespace Operator.Infrastructure.Migrations
{
    /// <summary>
    /// This attribute is how EF Core finds the snapshot that belongs to OperatorDbContext.
    /// </summary>
    [DbContext(typeof(OperatorDbContext))]
    class OperatorBaseContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
            // Metadata about the tooling that produced the model; it does not change any table.
            modelBuilder
                .HasAnnotation("ProductVersion", "3.1.25");

            // Entities are named by full type-name strings rather than typeof. The snapshot
            // therefore does not depend on the current shape of those classes.
            modelBuilder.Entity("DorroVik.SharedLayer.DataAccess.DbConfig", b =>
                {
                    // The database assigns this key when a row is inserted, so code creating the
                    // entity leaves it at its default.
                    b.Property<int>("DbConfigId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // ParamKey has no unique index, so the table can hold more than one row with
                    // the same key.
                    b.Property<string>("ParamKey")
                        .HasColumnType("TEXT");

                    b.Property<string>("ParamValueStr")
                        .HasColumnType("TEXT");

                    b.HasKey("DbConfigId");

                    // Table names are set explicitly and kept as written, including the lowercase
                    // name here.
                    b.ToTable("configs");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.DataAccess.DbMeterPhotos", b =>
                {
                    b.Property<int>("DbMeterPhotosId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // A plain column with no relationship configured, so the database does not
                    // check that it matches any meter.
                    b.Property<int>("MeterId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("MeterPhotoPath")
                        .HasColumnType("TEXT");

                    // Stored as 0 or 1 in an INTEGER column.
                    b.Property<bool>("Sended")
                        .HasColumnType("INTEGER");

                    b.HasKey("DbMeterPhotosId");

                    b.ToTable("Photos");
                });

            // Same shape as the configs table, except that the value column is named ParamValue
            // instead of ParamValueStr.
            modelBuilder.Entity("DorroVik.SharedLayer.DataAccess.DbParameter", b =>
                {
                    b.Property<int>("DbParameterId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("ParamKey")
                        .HasColumnType("TEXT");

                    b.Property<string>("ParamValue")
                        .HasColumnType("TEXT");

                    b.HasKey("DbParameterId");

                    b.ToTable("Parameters");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackMan", b =>
                {
                    b.Property<int>("TrackManId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // ManId is an ordinary column, separate from the generated key TrackManId and
                    // without a unique index. The same ManId can therefore appear on several rows.
                    b.Property<int>("ManId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.HasKey("TrackManId");

                    b.ToTable("TrackMans");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackMeter", b =>
                {
                    b.Property<int>("TrackMeterId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AccessDeniedCustomer")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AccessDeniedObjective")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Address")
                        .HasColumnType("TEXT");

                    b.Property<string>("Comment")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Completed")
                        .HasColumnType("INTEGER");

                    b.Property<string>("EnterComment")
                        .HasColumnType("TEXT");

                    b.Property<bool>("IgnoreWarnings")
                        .HasColumnType("INTEGER");

                    b.Property<int>("MeterAccess")
                        .HasColumnType("INTEGER");

                    // Like the other MeterId columns, this is plain data; the link to a parent
                    // object goes through ParentObjectTrackObjectId instead.
                    b.Property<int>("MeterId")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("MeterStatus")
                        .HasColumnType("INTEGER");

                    b.Property<string>("ModelName")
                        .HasColumnType("TEXT");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<string>("ParamTypes")
                        .HasColumnType("TEXT");

                    // The name joins the navigation ParentObject with the key TrackObjectId,
                    // following EF naming convention. Being nullable, it lets a meter exist
                    // without a parent object.
                    b.Property<int?>("ParentObjectTrackObjectId")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Passed")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("SealStatus")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Sended")
                        .HasColumnType("INTEGER");

                    b.Property<string>("SerialNum")
                        .HasColumnType("TEXT");

                    b.Property<int>("TariffCount")
                        .HasColumnType("INTEGER");

                    b.HasKey("TrackMeterId");

                    // EF Core indexes each foreign key column by convention. The same holds for
                    // the other HasIndex calls below.
                    b.HasIndex("ParentObjectTrackObjectId");

                    b.ToTable("Meters");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackObject", b =>
                {
                    b.Property<int>("TrackObjectId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Address")
                        .HasColumnType("TEXT");

                    b.Property<int>("MetersCount")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<int>("ObjectId")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("TaskTrackTaskId")
                        .HasColumnType("INTEGER");

                    b.HasKey("TrackObjectId");

                    b.HasIndex("TaskTrackTaskId");

                    b.ToTable("TreeObjects");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackProperty", b =>
                {
                    b.Property<int>("TrackPropertyId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // This table has both MeterId and TrackMeterId. Only TrackMeterId takes part
                    // in a relationship.
                    b.Property<int>("MeterId")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("NeedShow")
                        .HasColumnType("INTEGER");

                    b.Property<string>("PropertyName")
                        .HasColumnType("TEXT");

                    b.Property<string>("PropertyValue")
                        .HasColumnType("TEXT");

                    b.Property<int?>("TrackMeterId")
                        .HasColumnType("INTEGER");

                    b.HasKey("TrackPropertyId");

                    b.HasIndex("TrackMeterId");

                    b.ToTable("Properties");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackTask", b =>
                {
                    b.Property<int>("TrackTaskId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("CalcBackground")
                        .HasColumnType("INTEGER");

                    b.Property<int>("CompletedCount")
                        .HasColumnType("INTEGER");

                    // These DateTime columns are not nullable. A task saved without setting one
                    // stores the default DateTime value.
                    b.Property<DateTime>("CreatedTime")
                        .HasColumnType("TEXT");

                    // Foreign key to TrackMans, named from the navigation DbMan plus that table's
                    // key.
                    b.Property<int?>("DbManTrackManId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("PassedCount")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("SynchronizedTime")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("TaskBegin")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("TaskBeginFact")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("TaskEnd")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("TaskEndFact")
                        .HasColumnType("TEXT");

                    b.Property<int>("TaskId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("TaskName")
                        .HasColumnType("TEXT");

                    b.HasKey("TrackTaskId");

                    b.HasIndex("DbManTrackManId");

                    b.ToTable("Tasks");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackValue", b =>
                {
                    b.Property<int>("TrackValueId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("DataType")
                        .HasColumnType("INTEGER");

                    // DateValue is required, while Value and the Prev columns are nullable. A row
                    // can therefore carry a date with no numeric reading.
                    b.Property<DateTime>("DateValue")
                        .HasColumnType("TEXT");

                    b.Property<int?>("MeterTrackMeterId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("ParamCode")
                        .HasColumnType("INTEGER");

                    b.Property<int>("ParamTypeCode")
                        .HasColumnType("INTEGER");

                    b.Property<double?>("PrevConsumption")
                        .HasColumnType("REAL");

                    b.Property<DateTime?>("PrevDateValue")
                        .HasColumnType("TEXT");

                    b.Property<double?>("PrevValue")
                        .HasColumnType("REAL");

                    b.Property<bool>("Synchronized")
                        .HasColumnType("INTEGER");

                    b.Property<string>("TariffName")
                        .HasColumnType("TEXT");

                    b.Property<int>("TariffNumber")
                        .HasColumnType("INTEGER");

                    b.Property<double?>("Value")
                        .HasColumnType("REAL");

                    b.HasKey("TrackValueId");

                    b.HasIndex("MeterTrackMeterId");

                    b.ToTable("TrackValues");
                });

            // The relationships tie tasks to objects and objects to meters. Each meter in turn
            // owns properties and tariff values.
            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackMeter", b =>
                {
                    // TrackMeter.ParentObject and TrackObject.Meters are the two ends of one
                    // optional link. No delete behaviour is set here, so EF Core's default for
                    // optional relationships applies.
                    b.HasOne("DorroVik.SharedLayer.Models.TrackObject", "ParentObject")
                        .WithMany("Meters")
                        .HasForeignKey("ParentObjectTrackObjectId");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackObject", b =>
                {
                    // Links each object to its task through TrackTask.Objects. The nullable key
                    // lets an object exist outside any task.
                    b.HasOne("DorroVik.SharedLayer.Models.TrackTask", "Task")
                        .WithMany("Objects")
                        .HasForeignKey("TaskTrackTaskId");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackProperty", b =>
                {
                    // The null navigation means TrackProperty has no property pointing back to its
                    // meter. Only the TrackMeter.Properties collection exposes the link.
                    b.HasOne("DorroVik.SharedLayer.Models.TrackMeter", null)
                        .WithMany("Properties")
                        .HasForeignKey("TrackMeterId");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackTask", b =>
                {
                    // The collection name dbTasks must match the property on TrackMan exactly,
                    // lowercase first letter included.
                    b.HasOne("DorroVik.SharedLayer.Models.TrackMan", "DbMan")
                        .WithMany("dbTasks")
                        .HasForeignKey("DbManTrackManId");
                });

            modelBuilder.Entity("DorroVik.SharedLayer.Models.TrackValue", b =>
                {
                    // A meter's values are reached through its TariffValues collection. Each value
                    // points back through Meter and MeterTrackMeterId.
                    b.HasOne("DorroVik.SharedLayer.Models.TrackMeter", "Meter")
                        .WithMany("TariffValues")
                        .HasForeignKey("MeterTrackMeterId");
                });
        }
    }
}
